using System.Linq.Expressions;
using TalbeLio.Domain.Entity;
using TalbeLio.Utility.UnitWork;

namespace TalbeLio.Repository.Repo
{
    /// <summary>
    /// Repository over Empleados; each instance opens its own TalbeLioDb context in the
    /// constructor, so contexts are not shared between repositories.
    /// </summary>
    public class EmpleadoRepo : Repository<Empleados>, IEmpleado
    {
        /// <summary>
        /// Each instance gets a fresh TalbeLioDb, so entities read here are tracked only by this
        /// instance's context.
        /// </summary>
        public EmpleadoRepo() 
        {
            contexto = new TalbeLioDb();
        }
    }
}
