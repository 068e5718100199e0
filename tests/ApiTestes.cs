/*
 * Drives the API end to end in memory, with no network or IIS, through the same route and handler
 * setup the application registers. Each test builds its own client, posts JSON with Envia and
 * reads the listings back with JArray. The listings are filtered by the name or serial the test
 * sent, so records from elsewhere do not change the checked order, which is newest first. The CORS
 * test checks both branches of the stub handler: the preflight answer and the header added to an
 * ordinary response.
 */
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Web.Http;
using Newtonsoft.Json.Linq;
using Xunit;

namespace APIAgenda.Tests
{
    public class ApiTestes
    {
        // Como o Global.asax na partida: WebApiConfig.Register sobre a configuração do servidor
        static HttpClient Cliente()
        {
            var config = new HttpConfiguration();
            WebApiConfig.Register(config);
            // The trailing slash in the base address matters: a relative route like
            // "Operadoras/GetAll" then resolves to /api/Operadoras/GetAll, while without it "api"
            // would be replaced.
            return new HttpClient(new HttpServer(config)) { BaseAddress = new System.Uri("http://localhost/api/") };
        }

        static Task<HttpResponseMessage> Envia(HttpClient cliente, string rota, string json)
        {
            // Single quotes become double quotes so the JSON can be written without escaping, so
            // no test value can contain an apostrophe.
            return cliente.PostAsync(rota, new StringContent(json.Replace('\'', '"'), Encoding.UTF8, "application/json"));
        }

        [Fact]
        public async Task OperadorasSaoListadasDaMaisNova()
        {
            var cliente = Cliente();
            // Code 41 is added before 21, so the expected 21, 41 shows that the listing puts the
            // newest record first.
            foreach (var codigo in new[] { 41, 21 })
            {
                var resposta = await Envia(cliente, "Operadoras/AddNew",
                    "{'nome':'Op','codigo':" + codigo + ",'categoria':'Celular','preco':1.5}");
                Assert.Equal("operadora incluído com sucesso", await resposta.Content.ReadAsAsync<string>());
            }

            var lista = JArray.Parse(await cliente.GetStringAsync("Operadoras/GetAll"));
            Assert.Equal(new[] { 21, 41 }, lista.Where(o => (string)o["nome"] == "Op").Select(o => (int)o["codigo"]));
            // lista[0] is the unfiltered head of the list, so this assumes the last operator added
            // (code 21) is the newest overall.
            Assert.Equal("Celular", (string)lista[0]["categoria"]);
            Assert.Equal(1.5, (double)lista[0]["preco"]);
        }

        [Fact]
        public async Task ContatosDoArraySaoListadosDoUltimoAoPrimeiro()
        {
            var cliente = Cliente();
            // The first contact has a date-only value and the second has a time, so the check on
            // lista[0] also shows that the time survives the round trip.
            var resposta = await Envia(cliente, "Contatos/AddNew", "[{'nome':'Ana','telefone':'1','operadora':" +
                "{'nome':'Oi','codigo':14,'categoria':'Fixo','preco':2},'data':'2026-12-01','cor':'a','serial':'s'}," +
                "{'nome':'Bia','telefone':'2','operadora':{'nome':'Vivo','codigo':15,'categoria':'Celular','preco':1}," +
                "'data':'2026-12-02T10:00:00','cor':'b','serial':'s'}]");
            Assert.Equal(HttpStatusCode.OK, resposta.StatusCode);

            var lista = JArray.Parse(await cliente.GetStringAsync("Contatos/GetAll"));
            Assert.Equal(new[] { "Bia", "Ana" }, lista.Where(c => (string)c["serial"] == "s").Select(c => (string)c["nome"]));
            Assert.Equal(15, (int)lista[0]["operadora"]["codigo"]);
            Assert.Equal(new System.DateTime(2026, 12, 2, 10, 0, 0), (System.DateTime)lista[0]["data"]);
        }

        [Fact]
        public async Task CorsRespondePreflightEMarcaRespostas()
        {
            var cliente = Cliente();
            var preflight = new HttpRequestMessage(HttpMethod.Options, "Contatos/AddNew");
            preflight.Headers.Add("Origin", "http://outro");
            preflight.Headers.Add("Access-Control-Request-Method", "POST");
            var cabecalhos = (await cliente.SendAsync(preflight)).Headers;
            Assert.Equal("*", cabecalhos.GetValues("Access-Control-Allow-Origin").Single());
            Assert.Equal("GET, POST, PUT, DELETE, OPTIONS", cabecalhos.GetValues("Access-Control-Allow-Methods").Single());
            Assert.Equal("origin, x-requested-with, content-type", cabecalhos.GetValues("Access-Control-Allow-Headers").Single());

            var get = new HttpRequestMessage(HttpMethod.Get, "Operadoras/GetAll");
            get.Headers.Add("Origin", "http://outro");
            Assert.True((await cliente.SendAsync(get)).Headers.Contains("Access-Control-Allow-Origin"));
            // With no Origin header the stub handler passes the request straight on, so no
            // Allow-Origin header is added.
            Assert.False((await cliente.GetAsync("Operadoras/GetAll")).Headers.Contains("Access-Control-Allow-Origin"));
        }
    }
}
