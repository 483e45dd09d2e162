/*
 * Repository for Empleado_Session rows; construction sets the inherited contexto to a fresh
 * TalbeLioDb for that instance.
 */
using TalbeLio.Domain.Entity;
using TalbeLio.Repository.Repo.domain;
using TalbeLio.Utility.UnitWork;

namespace TalbeLio.Repository.Repo
{
    public class EmpleadoSessionRepo : Repository<Empleado_Session>, IEmpleadoSessionRepo
    {
        public EmpleadoSessionRepo()
        {
            this.contexto = new TalbeLioDb();
        }
    }
}
