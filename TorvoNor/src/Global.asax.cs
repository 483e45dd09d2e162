using System.Web;
using System.Web.Http;

namespace TorvoNor
{
    /// <summary>
    /// Start that the host calls: registers routes and the sign-in.
    /// </summary>
    public class WebApiApplication : HttpApplication
    {
        protected void Application_Start()
        {
            GlobalConfiguration.Configure(WebApiConfig.Register);
        }
    }
}
