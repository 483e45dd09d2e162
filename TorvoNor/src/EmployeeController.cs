/*
 * Returns the signed-in employee's own record. It first checks that the employee and company ids
 * in the posted request match the caller's "user" and "companyId" claims. A mismatch gives 403,
 * and any exception gives 500.
 */
using TorvoNor.Models;
using TalbeLio.Repository.Repo;
using System;
using System.Net;
using System.Security.Claims;
using System.Web.Http;
using TalbeLio.Domain.Entity;


namespace TorvoNor.Controllers
{
    [Authorize]
    [RoutePrefix("api/employee")]
    public class EmployeeController : ApiController
    {
        public IHttpActionResult Post([FromBody] ImageRequest imageRequest)
        {
            try
            {
                // Only the signed-in employee's own profile.
                ClaimsPrincipal identity = User as ClaimsPrincipal;
                // The check compares strings, so a claim of "7" matches id 7 but "07" does not; a
                // missing claim yields null, which never equals an id, so the request is refused.
                if (identity.FindFirst("user")?.Value != imageRequest.IdEmpleado.ToString() || identity.FindFirst("companyId")?.Value != imageRequest.IdEmpresa.ToString())
                {
                    return StatusCode(HttpStatusCode.Forbidden);
                }

                Empleado repo = new Empleado();
                Employee employee = repo.getById(imageRequest.IdEmpresa, imageRequest.IdEmpleado, true, false, false);

                return Ok(employee);
            }
            catch (Exception ex)
            {
                return InternalServerError(ex);
            }
        }


    }


}
