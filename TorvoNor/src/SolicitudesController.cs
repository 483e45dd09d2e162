/*
 * Serves general requests: those returned by getByEmpleado for an id, the files attached to one
 * request, and saving a new request, each through a new Solicitud use case. Only the files
 * endpoint checks ownership, loading the request from SolicitudRepo and comparing its employee
 * number with the caller's "user" claim. Exceptions of either kind become 500.
 */
using TorvoNor.Models;
using TalbeLio.Domain.Entity;
using TalbeLio.Repository.Repo;
using TalbeLio.Repository.use_case;
using TalbeLio.Utility.CustomException;
using System;
using System.Net;
using System.Security.Claims;
using System.Threading.Tasks;
using System.Web.Http;

namespace TorvoNor.Controllers
{
    [Authorize]
    [RoutePrefix("api/solicitudes")]
    public class SolicitudesController : ApiController
    {
        public IHttpActionResult Get(int id)
        {
            try
            {
                Solicitud repo = new Solicitud();
                // The id goes straight to getByEmpleado with no comparison against the caller's
                // claims.
                return Ok(repo.getByEmpleado(id));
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

		/// <summary>
		/// Retorna la lista de archivos adjuntos cargados en el momento de la solicitud.
		/// </summary>
		/// <param name="solicitudId">id de la solicitud </param>
		[HttpGet]
		[Route("files")]
		public IHttpActionResult GetFiles(int solicitudId)
        {
            try
            {
                // Only the applicant sees the files of the request.
                string user = (User as ClaimsPrincipal).FindFirst("user")?.Value;
                using (var solicitudes = new SolicitudRepo())
                {
                    // Only the applicant passes here, not an approver. A missing request or
                    // employee number turns into null, which is refused whenever the caller has a
                    // user claim; with claim "15" and No_Empleado 15 the files are returned.
                    if (user != solicitudes.GetById(solicitudId)?.No_Empleado?.ToString())
                    {
                        return StatusCode(HttpStatusCode.Forbidden);
                    }
                }

                Solicitud repo = new Solicitud();
                return Ok(repo.GetFiles(solicitudId));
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

        public async Task<IHttpActionResult> Post([FromBody] SolicitudResquest request)
        {
            try
            {
                Solicitud repo = new Solicitud();
                // Save is awaited inside the try, so its failures are returned as 500.
                return Ok(await repo.Save(request));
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
