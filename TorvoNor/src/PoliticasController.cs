/*
 * Returns policies for an employee and company taken from the request body, or a single policy by
 * id on api/politicas/byid, each through a new PoliticasUseCase.
 */
using TalbeLio.Domain.Entity;
using TalbeLio.Repository.use_case.politicas;
using TalbeLio.Utility.CustomException;
using System;
using System.Web.Http;

namespace TorvoNor.Controllers
{
    [Authorize]
    [RoutePrefix("api/politicas")]
    public class PoliticasController : ApiController
    {
        public IHttpActionResult Get([FromBody] PoliticasRequest request)
        {
            try
            {
                PoliticasUseCase repo = new PoliticasUseCase();
                // EmpleadoId and EmpresaId are taken from the body as sent; any exception while
                // reading them or querying ends in a 500 with the exception attached.
                return Ok(repo.GetAll(request.EmpleadoId,request.EmpresaId));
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

		[HttpGet]
		[Route("byid")]
		public IHttpActionResult GetById(int id)
        {
            try
            {
                PoliticasUseCase repo = new PoliticasUseCase();
                return Ok(repo.GetById(id));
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
