using TalbeLio.Domain.Entity;
using TalbeLio.Repository.Repo;
using TalbeLio.Utility.CustomException;
using System;
using System.Web.Http;

namespace TorvoNor.Controllers
{

    [Authorize]
    [RoutePrefix("api/nominas")]
    public class NominasController : ApiController
    {
        /// <summary>
        ///  Retorna un objeto con la siguient estructura 
        ///  {
        ///      afp: "string",  // Fondo de Pensiones 
        ///      ayudaSocial: "string",	// Ayuda Social 
        ///      bruto: "string", // Salario Bruto
        ///      financiera: "string",   // Caja de Ahorro y Financiera (Coop.)
        ///      impRenta:"string",  // Impuesto sobre la Renta
        ///      isr: "string",  // Imp.S/R
        ///      neto: "string", // Salario Liquido
        ///      planilla: "string", // Nomina
        ///      primaSeg: "string", // Prima de Seguro Medico
        ///      riesgoLab: "string", // Riesgo Laboral
        ///      salarioID: int,  // ID de Salario
        ///      saludPre: "string" // Salud Previšional
        ///  }
        /// </summary>
        public IHttpActionResult Post([FromBody] FiltroNomina filtroNomina)
        {
            // A null body is rejected with 400 before the try block, so it never becomes a 500.
            if (filtroNomina == null)
            {
                throw new HttpResponseException(System.Net.HttpStatusCode.BadRequest);
            }
            try
            {
                // When ultimaNomina is set, the filter goes to getDefault instead of get. Each
                // branch creates its own VolanteConsulta. Amounts in the response are strings, as
                // the summary shows.
                if (filtroNomina.ultimaNomina)
                {
                    return Ok(new VolanteConsulta().getDefault(filtroNomina));
                }
               
                return Ok( new VolanteConsulta().get(filtroNomina));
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
