/*
 * Looks up reasons by a numeric type through MotivoUseCase. On api/motivos/licencia it instead
 * returns the leave-type reasons for a company and employee through LicenseTypeMotive. Both
 * endpoints pass their query values straight through.
 */
using TalbeLio.Domain.Entity;
using TalbeLio.Repository.use_case;
using TalbeLio.Repository.use_case.Solicitudes.License;
using TalbeLio.Utility.CustomException;
using System;
using System.Web.Http;

namespace TorvoNor.Controllers
{
    [Authorize]
    [RoutePrefix("api/motivos")]
    public class MotivosController : ApiController
    {
        public IHttpActionResult Get(int motivoType)
        {
            try
            {
                MotivoUseCase repo = new MotivoUseCase();
                return Ok(repo.GetByType(motivoType));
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
		[Route("licencia")]
		public IHttpActionResult GetAll(int companyId, int employeeId)
        {
            try
            {
                // companyId and employeeId are taken from the query string and passed on
                // unchanged, and the result of GetAll is sent back as the 200 body; any exception
                // becomes 500.
                LicenseTypeMotive repo = new LicenseTypeMotive();
                return Ok(repo.GetAll(companyId, employeeId));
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
