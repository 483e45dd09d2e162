/*
 * Returns an employee's survey answers for one generation, with empleadoId and generacionId read
 * from the request body and passed to Encuesta.getEncuestaRepuestas.
 */
using TalbeLio.Domain.Entity;
using TalbeLio.Repository.use_case;
using TalbeLio.Utility.CustomException;
using TorvoNor.Models;
using System;
using System.Web.Http;

namespace TorvoNor.Controllers
{
    [Authorize]
    [RoutePrefix("api/respuestas_encuestas")]
    public class Respuestas_EncuestasController : ApiController
    {
        public IHttpActionResult Get([FromBody] EncuestaRespuestaRequest request)
        {
            try
            {
                Encuesta repo = new Encuesta();
                // Any exception, whether a DomainException or not, is sent back as 500 with the
                // exception attached.
                return Ok(repo.getEncuestaRepuestas(request.empleadoId,request.generacionId));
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
