/*
 * Lists a supervisor's direct reports within one company, keeping only employees whose Estatus is
 * "A" and ordering them by Empleado_Nombre; repository errors are rethrown as DomainException.
 */
using TalbeLio.Domain.Entity;
using TalbeLio.Repository.Repo;
using TalbeLio.Utility.CustomException;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TalbeLio.Repository.use_case
{
    public class EquipoTrabajo
    {
        public List<Empleados> getBySupervisorId(int companyId, int supervisorId)
        {
            try
            {
                using (EmpleadoRepo repo = new EmpleadoRepo())
                {
                    // Company and supervisor must both match, so the same supervisor code in
                    // another company contributes no rows.
                    List<Empleados> data = (List<Empleados>)repo.Get(
                        x => x.Numero_Compania == companyId && x.Supervisor_Codigo == supervisorId && x.Estatus == "A",
                        q => q.OrderBy(s => s.Empleado_Nombre)
                    );

                    return data;
                }
            }catch (Exception ex)
            {
                throw new DomainException(ex);
            }
        }
    }
}
