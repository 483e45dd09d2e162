using TalbeLio.Domain.Entity;
using TalbeLio.Utility.UnitWork.Contract;

namespace TalbeLio.Repository.Repo
{
    /// <summary>
    /// Repository contract over Session_Log.
    /// </summary>
    public interface ISessionLog : IRepository<Session_Log>
    {
    }
}
