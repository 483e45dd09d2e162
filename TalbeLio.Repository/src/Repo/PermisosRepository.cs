using TalbeLio.Domain.Entity;
using TalbeLio.Utility.UnitWork;

namespace TalbeLio.Repository.Repo
{
    public class PermisosRepository : Repository<PermisosView>, IPermisoRepo
    {
        /// <summary>
        /// Each instance opens its own TalbeLioDb context; dispose it to release the context.
        /// </summary>
        public PermisosRepository() 
        {
            contexto = new TalbeLioDb();
        }
    }
}
