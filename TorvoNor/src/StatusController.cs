/*
 * Answers anonymously with a fixed title and IsRunning true, without touching any repository, so
 * it succeeds whenever the app can serve requests.
 */
using TorvoNor.Models;
using System.Web.Http;

namespace TorvoNor.Controllers
{
    [AllowAnonymous]
    [RoutePrefix("api/status")]
    public class StatusController : ApiController
    {
        public IHttpActionResult Get()
        {
            StatusResponse response = new StatusResponse
            {
                Title = "SOLRODOR Mobile API",
                IsRunning = true
            };
            return Ok(response);
        }
    }
}
