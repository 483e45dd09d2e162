using TorvoNor.Models;
using TalbeLio.Repository.Repo;
using System;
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
