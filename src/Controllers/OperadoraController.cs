/*
 * Holds carriers in a static list guarded by its own lock. GetAll returns a copy, and AddNew reads
 * one JSON object and prepends it. The POST answers with a fixed confirmation string.
 */
using APIAgenda.Models;
using System;
using System.Collections.Generic;
using System.Web.Http;
using System.Web.Http.Cors;
using Newtonsoft.Json.Linq;

namespace APIAgenda.Controllers
{
    [EnableCors(origins: "*",
            headers: "origin, x-requested-with, content-type",
            methods: "GET, POST, PUT, DELETE, OPTIONS"
        )]
    public class OperadoraController : ApiController
    {
        static List<Operadora> Operadoras = new List<Operadora>();
        private static readonly object travaOperadoras = new object();

        [HttpGet]
        [Route("api/Operadoras/GetAll")]
        public List<Operadora> RecuperaOperadoras()
        {
            lock (travaOperadoras)
            {
                return new List<Operadora>(Operadoras);
            }
        }

        [HttpPost]
        [Route("api/Operadoras/AddNew")]
        public string EnviaOperadora([FromBody] JObject json)
        {

            string nome = json["nome"].ToString();
            // A missing "codigo" or "preco" becomes 0, because Convert maps null to zero.
            int codigo = Convert.ToInt32(json["codigo"]);
            double preco = Convert.ToDouble(json["preco"]);
            string categoria = json["categoria"].ToString();
            lock (travaOperadoras)
            {
                // Index 0 keeps the most recently added carrier first in GetAll results.
                Operadoras.Insert(0, new Operadora(nome, codigo, categoria, preco));
            }
            return "operadora incluído com sucesso";
        }
    }
}
