/*
 * Returns the position file for the company and employee named in the request body, via
 * DescripcionPuesto.getPositionFile; domain and other exceptions both become 500.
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
    [RoutePrefix("api/puestos")]
    public class PuestosController : ApiController
    {
        public IHttpActionResult Get([FromBody] PuestoRequest request)
        {
            try
            {
                DescripcionPuesto repo = new DescripcionPuesto();
                // The ids come from the body unchanged and are not compared with the caller's
                // claims.
                return Ok(repo.getPositionFile(request.companyId,request.employeeId));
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
