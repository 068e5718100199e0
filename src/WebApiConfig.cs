/*
 * Configures Web API routing. Attribute routes serve the controllers' [Route] paths, and a
 * conventional api/{controller}/{id} route is also registered.
 */
using System.Web.Http;

namespace APIAgenda
{
    public static class WebApiConfig
    {
        public static void Register(HttpConfiguration config)
        {
            // Rotas de API da Web
            config.MapHttpAttributeRoutes();
            // Without this call, the controllers' EnableCors attributes have no effect.
            config.EnableCors();
            config.Routes.MapHttpRoute(
                name: "DefaultApi",
                routeTemplate: "api/{controller}/{id}",
                defaults: new { id = RouteParameter.Optional }
            );
        }
    }
}
