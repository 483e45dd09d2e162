/*
 * Returns every request type from TipoSolicitud.getAll, using a new instance per call; domain and
 * other exceptions are both answered with 500 and the exception attached.
 */
using TalbeLio.Domain.Entity;
using TalbeLio.Repository.use_case;
using TalbeLio.Utility.CustomException;
using System;
using System.Web.Http;

namespace TorvoNor.Controllers
{
    [Authorize]
    [RoutePrefix("api/tipo_solicitud_varias")]

    public class Tipo_Solicitud_VariasController : ApiController
    {
        public IHttpActionResult Get()
        {
            try
            {
                TipoSolicitud repo = new TipoSolicitud();
                // The list is returned as built by getAll.
                return Ok(repo.getAll());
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
