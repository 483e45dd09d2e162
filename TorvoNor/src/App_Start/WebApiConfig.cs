using System.Web.Http;

namespace TorvoNor
{
    /// <summary>
    /// Routes of the controllers and the bearer token sign-in.
    /// </summary>
    public static class WebApiConfig
    {
        public static void Register(HttpConfiguration config)
        {
            config.MessageHandlers.Add(new TokenAuthHandler());

            config.MapHttpAttributeRoutes();

            // Only brings POST /token into Web API, where TokenAuthHandler answers it.
            config.Routes.MapHttpRoute(name: "Token", routeTemplate: "token");

            config.Routes.MapHttpRoute(
                name: "DefaultApi",
                routeTemplate: "api/{controller}/{id}",
                defaults: new { id = RouteParameter.Optional }
            );
        }
    }
}
