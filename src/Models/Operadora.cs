/*
 * Carrier record with no parameterless constructor, so Json.NET's ToObject builds it by matching
 * JSON keys to constructor parameter names. Those names must stay aligned with the keys.
 */
using System.Web;

namespace APIAgenda.Models
{
    public class Operadora
    {
        public string nome { get; set; }
        public int codigo { get; set; }
        public string categoria { get; set; }
        public double preco { get; set; }

        public Operadora(string nome, int codigo,
                         string categoria, double preco)
        {
            this.nome = nome;
            this.codigo = codigo;
            this.categoria = categoria;
            this.preco = preco;
        }
    }
}
