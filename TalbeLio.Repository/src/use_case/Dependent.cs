/*
 * Returns the Empleado_Dependientes rows whose Codigo_Empleado equals the given id. Ids of zero or
 * below are rejected before any database access with a plain Exception, thrown outside the try.
 * Repository failures are rethrown wrapped in DomainException.
 */
using TalbeLio.Domain.Entity;
using TalbeLio.Repository.Repo;
using TalbeLio.Utility;
using TalbeLio.Utility.CustomException;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace TalbeLio.Repository.use_case
{
    public class Dependent
    {

        public List<Empleado_Dependientes> getByIdEmpleado(int IdEmpleado)
        {
            if (IdEmpleado <= 0)
            {
                throw new Exception("Debe especificar el ID del empleado");
            }

            try
            {
                using (DependentRepo dependentRepo = new DependentRepo())
                {
                    return (List<Empleado_Dependientes>)dependentRepo.Get(x => x.Codigo_Empleado == IdEmpleado);
                }
            }
            catch (Exception ex)
            {
                throw new DomainException(ex);
            }
        }
    }
}
