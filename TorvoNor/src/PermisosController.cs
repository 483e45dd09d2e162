/*
 * Handles permit requests: filtered lookup, the evidence files of one request, registration and
 * update, each through a new PermisoUseCase. The files endpoint first loads the permit view from
 * PermisosRepository and compares its applicant and pending approver with the caller's "user"
 * claim, refusing with 403 on no match. Domain and other exceptions both end as 500.
 */
using TalbeLio.Domain.Entity;
using TalbeLio.Repository.Repo;
using TalbeLio.Repository.use_case;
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
    [RoutePrefix("api/permisos")]
    public class PermisosController : ApiController
    {
        /// <summary>
        /// The filter comes from the body even though this is a GET; a null filter is rejected with
        /// 400 outside the try, so the catches cannot turn it into 500.
        /// </summary>
        public IHttpActionResult Get([FromBody] PermisoFilterRequest request)
        {
            if (request == null)
            {
                throw new HttpResponseException(HttpStatusCode.BadRequest);
            }
            try
            {
                PermisoUseCase repo = new PermisoUseCase();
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
		/// Retorna los archivos adjuntados a como evidencia al momento de solicitar el permiso
		/// </summary>
		/// <param name="solicitudId">id de la solicitud</param>
		[HttpGet]
		[Route("files")]
		public IHttpActionResult GetFiles(int solicitudId)
        {
            try
            {
                // Only the applicant and the approver of the permit see its files.
                string user = (User as ClaimsPrincipal).FindFirst("user")?.Value;
                using (var permisos = new PermisosRepository())
                {
                    // The view is matched on its lowercase id property; the repository is disposed
                    // when this block ends, before PermisoUseCase loads the files.
                    PermisosView permiso = permisos.GetFisrtDefault(x => x.id == solicitudId);
                    // No record for the id gives 403. The claim is compared as text with
                    // EmpleadoId and AprobacionPendiente: user "8" with EmpleadoId 8 passes, as
                    // does user "3" when AprobacionPendiente is 3.
                    if (permiso == null || (user != permiso.EmpleadoId.ToString() && user != permiso.AprobacionPendiente.ToString()))
                    {
                        return StatusCode(HttpStatusCode.Forbidden);
                    }
                }

                PermisoUseCase repo = new PermisoUseCase();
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

        public async Task<IHttpActionResult> Post([FromBody] PermisoRegisterRequest request)
        {
            try
            {
                PermisoUseCase repo = new PermisoUseCase();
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

        /// <summary>
        /// Update is awaited inside the try, so a failure in the asynchronous update is returned as
        /// 500 with the exception.
        /// </summary>
        public async Task<IHttpActionResult> Put([FromBody] PermisoUpdateRequest request)
        {
            try
            {
                PermisoUseCase repo = new PermisoUseCase();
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
