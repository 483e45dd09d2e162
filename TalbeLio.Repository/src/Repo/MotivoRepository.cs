using TalbeLio.Domain.Entity;
using TalbeLio.Utility.UnitWork;

namespace TalbeLio.Repository.Repo
{
    /// <summary>
    /// Internal to this assembly; every instance opens its own TalbeLioDb context.
    /// </summary>
    class MotivoRepository : Repository<Motivo>, IMotivoRepo
    {
        public MotivoRepository() 
        {
            contexto = new TalbeLioDb();
        }
    }
}
