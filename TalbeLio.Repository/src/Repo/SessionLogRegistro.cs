/*
 * Reads and writes Session_Log entries per company, each call using its own SessionLogRepo inside
 * a using block, with repository failures rethrown as DomainException.
 */
using System;
using System.Collections.Generic;
using TalbeLio.Domain.Entity;
using TalbeLio.Utility.CustomException;

namespace TalbeLio.Repository.Repo
{
    public class SessionLogRegistro
    {
        public List<Session_Log> getByCompania(int IdCompania) 
        {
            List<Session_Log> items = new List<Session_Log>();
            if (IdCompania <= 0) { throw new Exception("Debe especificar el ID de empresa"); }
            try
            {
                using (var repo = new SessionLogRepo())
                {
                    // Returns every log for the company, with no filter on employee or date.
                    return (List<Session_Log>)repo.Get(x => x.IdCompania == IdCompania);
                }
            }
            catch (Exception ex)
            {
                throw new DomainException(ex);
            }
        }

        public bool save(int IdCompania, long? IdEmpleado, string CedulaEmpleado )
        {
            if (IdCompania <= 0) { throw new Exception("Debe especificar el ID de empresa"); }
            // A null IdEmpleado passes this check, since comparing null with 0 is false, so only
            // non-null values of zero or less are rejected.
            if (IdEmpleado <= 0) { throw new Exception("Debe especificar el ID del empleado"); }
            try
            {
                using (var repo = new SessionLogRepo())
                {
                    // Fecha is stamped with the server's local time at the moment of the call and
                    // is not supplied by the caller.
                    Session_Log item = new Session_Log()
                    {
                        IdCompania = IdCompania,
                        IdEmpleado = IdEmpleado,
                        CedulaEmpleado = CedulaEmpleado,
                        Fecha = DateTime.Now
                    };

                    return repo.Save(item);
                }
            }
            catch (Exception ex)
            {
                throw new DomainException(ex);
            }
        }
    }
}
