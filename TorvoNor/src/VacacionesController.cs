/*
 * Queries vacation requests with a filter read from the body and updates one asynchronously, each
 * through a new SolicitudVacaciones; every exception becomes 500.
 */
using TalbeLio.Domain.Entity;
using TalbeLio.Repository.use_case;
using TalbeLio.Utility.CustomException;
using System;
using System.Threading.Tasks;
using System.Web.Http;

namespace TorvoNor.Controllers
{

    [Authorize]
    [RoutePrefix("api/vacaciones")]
    public class VacacionesController : ApiController
    {
        public IHttpActionResult Get([FromBody] SolicitudVacacionesQuery request)
        {
            try
            {
                SolicitudVacaciones repo = new SolicitudVacaciones();
                // The query object from the body is passed to get as received, and its result is
                // the 200 body.
                return Ok(repo.get(request));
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

        public async Task<IHttpActionResult> Put([FromBody] VacacionesUpdateRequest request)
        {
            try
            {
                SolicitudVacaciones repo = new SolicitudVacaciones();
                // Update is awaited inside the try, so an exception from the asynchronous update
                // is still caught and returned as 500.
                return Ok(await repo.Update(request));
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
