/*
 * Serves the survey form on GET and stores a posted list of survey answers on POST, each through a
 * new Encuesta use case object per request; domain and other exceptions are both returned as 500
 * with the exception attached.
 */
using TalbeLio.Domain.Entity;
using TalbeLio.Repository.use_case;
using TalbeLio.Utility.CustomException;
using System;
using System.Collections.Generic;
using System.Web.Http;

namespace TorvoNor.Controllers
{
    [Authorize]
    [RoutePrefix("api/encuestas")]
    public class EncuestasController : ApiController
    {
        public IHttpActionResult Get()
        {
            try
            {
                Encuesta repo = new Encuesta();
                return Ok(repo.getEncuestaFormulario());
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
        /// The posted list is passed to saveEncuestaRespuestas as received, and its return value is
        /// sent back as the 200 body.
        /// </summary>
        public IHttpActionResult Post([FromBody] List<Encuesta_Respuesta> request)
        {
            try
            {
                Encuesta repo = new Encuesta();
                return Ok(repo.saveEncuestaRespuestas(request));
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
