/*
 * Exposes leave requests: filtered lookup, the evidence files of one request, registration and
 * update, each delegating to a fresh LicenciaUseCase. Only the files endpoint checks ownership, by
 * loading the leave view from LicenciaRepository and comparing it with the "user" claim before the
 * use case is called. Domain and other exceptions both surface as 500.
 */
using TalbeLio.Domain.Entity;
using TalbeLio.Repository.Repo;
using TalbeLio.Repository.use_case.Solicitudes.License;
using TalbeLio.Utility.CustomException;
using System;
using System.Net;
using System.Security.Claims;
using System.Threading.Tasks;
using System.Web.Http;

namespace TorvoNor.Controllers
{

    [Authorize]
    [RoutePrefix("api/licencia")]
    public class LicenciaController : ApiController
    {
        /// <summary>
        /// The filter is read from the request body even on GET; a missing body is rejected with
        /// 400 before the try, so it is not turned into 500.
        /// </summary>
        public IHttpActionResult Get([FromBody] LicenciaFilterRequest request)
        {
            if (request == null)
            {
                throw new HttpResponseException(HttpStatusCode.BadRequest);
            }
            try
            {
                LicenciaUseCase repo = new LicenciaUseCase();
                return Ok(repo.Get(request));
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
		/// Retorna los archivos adjuntados a como evidencia al momento de solicitar la licencia
		/// </summary>
		/// <param name="solicitudId">id de la solicitud</param>
		[HttpGet]
		[Route("files")]
		public IHttpActionResult GetFiles(int solicitudId)
        {
            try
            {
                // Only the applicant and the approver of the leave see its files.
                string user = (User as ClaimsPrincipal).FindFirst("user")?.Value;
                // The repository is disposed at the end of this block, before LicenciaUseCase
                // loads the files.
                using (var licencias = new LicenciaRepository())
                {
                    LicenciaView licencia = licencias.GetFisrtDefault(x => x.Id == solicitudId);
                    // A request id with no leave record gives 403, not 404. Otherwise the caller
                    // passes if the claim equals the applicant or the pending approver as text:
                    // with user "42", EmpleadoId 17 and AprobacionPendiente 42, access is granted.
                    if (licencia == null || (user != licencia.EmpleadoId.ToString() && user != licencia.AprobacionPendiente.ToString()))
                    {
                        return StatusCode(HttpStatusCode.Forbidden);
                    }
                }

                LicenciaUseCase repo = new LicenciaUseCase();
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

        public async Task<IHttpActionResult> Post([FromBody] LicenciaRegisterRequest request)
        {
            try
            {
                LicenciaUseCase repo = new LicenciaUseCase();
                // Awaiting inside the try means an exception raised by the asynchronous
                // registration is caught here and returned as 500.
                return Ok(await repo.Register(request));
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

        public async Task<IHttpActionResult> Put([FromBody] LicenciaUpdateRequest request)
        {
            try
            {
                LicenciaUseCase repo = new LicenciaUseCase();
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
