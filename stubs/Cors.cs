// Substituto do pacote Microsoft.AspNet.WebApi.Cors, que não é servido aqui:
// só o atributo EnableCors e config.EnableCors(), que o projeto chama.
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http.Cors;

namespace System.Web.Http.Cors
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method)]
    public sealed class EnableCorsAttribute : Attribute
    {
        public string Origins { get; }
        public string Headers { get; }
        public string Methods { get; }

        public EnableCorsAttribute(string origins, string headers, string methods)
        {
            this.Origins = origins;
            this.Headers = headers;
            this.Methods = methods;
        }
    }
}

namespace System.Web.Http
{
    public static class CorsHttpConfigurationExtensions
    {
        public static void EnableCors(this HttpConfiguration config)
        {
            config.MessageHandlers.Add(new CorsMessageHandler(config));
        }
    }

    // Aplica o EnableCors do controlador da rota: responde ao preflight e marca as respostas
    class CorsMessageHandler : DelegatingHandler
    {
        private readonly HttpConfiguration config;

        public CorsMessageHandler(HttpConfiguration config)
        {
            this.config = config;
        }

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request,
                                                                      CancellationToken cancellationToken)
        {
            string origem = request.Headers.Contains("Origin") ? request.Headers.GetValues("Origin").First() : null;
            var rota = origem == null ? null : config.Routes.GetRouteData(request);
            if (rota == null)
            {
                return await base.SendAsync(request, cancellationToken);
            }
            request.SetRouteData(rota);
            // Only the controller's attribute is read, so EnableCors on an action has no effect
            // here, unlike the real package, which also honours action-level attributes.
            var cors = config.Services.GetHttpControllerSelector().SelectController(request)
                             .GetCustomAttributes<EnableCorsAttribute>().FirstOrDefault();
            var origens = cors == null ? new string[0] : cors.Origins.Split(',').Select(o => o.Trim()).ToArray();
            if (!origens.Contains("*") && !origens.Contains(origem))
            {
                return await base.SendAsync(request, cancellationToken);
            }

            HttpResponseMessage resposta;
            if (request.Method == HttpMethod.Options && request.Headers.Contains("Access-Control-Request-Method"))
            {
                resposta = request.CreateResponse(HttpStatusCode.OK);
                // The configured strings are echoed as they stand and the requested method is
                // never checked against them, unlike the real package, which validates the
                // preflight.
                resposta.Headers.Add("Access-Control-Allow-Methods", cors.Methods);
                resposta.Headers.Add("Access-Control-Allow-Headers", cors.Headers);
            }
            else
            {
                resposta = await base.SendAsync(request, cancellationToken);
            }
            resposta.Headers.Add("Access-Control-Allow-Origin", origens.Contains("*") ? "*" : origem);
            return resposta;
        }
    }
}
