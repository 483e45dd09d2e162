/*
 * Repository for Empleado_Dependientes rows that gives each instance its own new TalbeLioDb
 * context.
 */
using TalbeLio.Domain.Entity;
using TalbeLio.Utility.UnitWork;

namespace TalbeLio.Repository.Repo
{

    public class DependentRepo : Repository<Empleado_Dependientes>, IDependentRepo
    {

        public DependentRepo()
        {
            this.contexto = new TalbeLioDb();
        }

    }
}
