/*
 * Keeps an in-memory contact list that every request shares, and exposes it through two
 * attribute-routed endpoints: one returns a snapshot and the other parses a JSON array and
 * prepends each element. Both endpoints take the same static lock, so a read never sees the list
 * in the middle of an insert. The contents last only while the application domain runs.
 */
using APIAgenda.Models;
using System;
using System.Collections.Generic;
using System.Web.Http;
using System.Web.Http.Cors;
using Newtonsoft.Json.Linq;
using System.Net;

namespace APIAgenda.Controllers
{
    [EnableCors(origins: "*",
            headers: "origin, x-requested-with, content-type",
            methods: "GET, POST, PUT, DELETE, OPTIONS"
        )]
    public class ContatoController : ApiController
    {
        static List<Contato> Contatos = new List<Contato>();
        private static readonly object travaContatos = new object();

        [HttpGet]
        [Route("api/Contatos/GetAll")]
        public List<Contato> RecuperaContatos()
        {
            lock (travaContatos)
            {
                // Copying under the lock lets serialization run after the lock is released,
                // without racing later inserts.
                return new List<Contato>(Contatos);
            }
        }

        [HttpPost]
        [Route("api/Contatos/AddNew")]
        public HttpStatusCode EnviaContato([FromBody] JArray json)
        {
            foreach (var item in json)
            {
                string nome = item["nome"].ToString();
                string telefone = item["telefone"].ToString();
                Operadora operadora = item["operadora"].ToObject<Operadora>();
                // A missing "data" key yields DateTime.MinValue.
                DateTime dataInclusao = Convert.ToDateTime(item["data"]);
                string cor = item["cor"].ToString();
                string serial = item["serial"].ToString();

                lock (travaContatos)
                {
                    // Inserting at index 0 puts the newest first: posting [A, B] leaves B ahead of
                    // A, and both ahead of older contacts.
                    Contatos.Insert(0,new Contato(nome, telefone, operadora, dataInclusao, cor, serial));
                }
            }
            return HttpStatusCode.OK;            
        }
    }
}
