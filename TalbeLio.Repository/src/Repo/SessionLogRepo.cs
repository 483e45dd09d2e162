using TalbeLio.Domain.Entity;
using TalbeLio.Utility.UnitWork;

namespace TalbeLio.Repository.Repo
{
    public class SessionLogRepo : Repository<Session_Log>, ISessionLog
    {
        /// <summary>
        /// Each instance opens its own TalbeLioDb context; dispose it to release the context.
        /// </summary>
        public SessionLogRepo() 
        {
            contexto = new TalbeLioDb();
        }
    }
}
