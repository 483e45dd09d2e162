/*
 * Stores a device push token for an employee of a company: the body is validated first, then
 * NotificationHelper.SaveToken persists it, and its boolean result picks 200 or 400.
 */
using TalbeLio.Domain.Entity;
using TalbeLio.Repository.use_case;
using TalbeLio.Repository.Repo;
using TalbeLio.Utility.CustomException;
using System;
using System.Web.Http;

namespace TorvoNor.Controllers
{
    [Authorize]
    [RoutePrefix("api/fcmtoken")]
    public class FcmTokenController : ApiController
    {
        // POST api/fcmtoken
        public IHttpActionResult Post([FromBody] DeviceToken deviceToken)
        {
            // These 400 responses are thrown before the try block, so they reach the client as 400
            // and not as the 500 the catches below would produce.
            if (deviceToken == null)
            {
                throw new HttpResponseException(System.Net.HttpStatusCode.BadRequest);
            }

            // DeviceId is not checked and is passed on as given; an empty-string token passes this
            // test, since only null is refused.
            if (
                deviceToken.IdCompania == 0 ||
                deviceToken.IdEmpleado == 0 ||
                deviceToken.Token == null
            )
            {
                throw new HttpResponseException(System.Net.HttpStatusCode.BadRequest);
            }
            try
            {
                NotificationHelper repo = new NotificationHelper();
                var added = repo.SaveToken(
                    deviceToken.IdCompania,
                    deviceToken.IdEmpleado,
                    deviceToken.Token,
                    deviceToken.DeviceId
                );
                if (added)
                {
                    return Ok();
                }
                return BadRequest();
            }
            catch (DomainException ex)
            {
                return InternalServerError(ex);
            }
            catch (Exception ex)
            {
                return InternalServerError(ex);
            }
        }
    }
}
