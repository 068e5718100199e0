/*
 * Contact record that the contacts GetAll endpoint returns, serialized with its carrier nested as
 * an object.
 */
using System;
using System.Web;

namespace APIAgenda.Models
{
    public class Contato
    {
        public string nome { get; set; }
        public string telefone { get; set; }
        public Operadora operadora { get; set; }
        public DateTime data { get; set; }
        public string cor { get; set; }
        public string serial { get; set; }
        public Contato(string nome, string telefone, 
                       Operadora operadora, 
                       DateTime dataInclusao, string cor, string serial)
        {
            this.nome = nome;
            this.telefone = telefone;
            this.operadora = operadora;
            // The constructor's dataInclusao lands in the property data, so the output uses the
            // same "data" key that the POST reads.
            this.data = dataInclusao;
            this.cor = cor;
            this.serial = serial;            
        }
    }
}
