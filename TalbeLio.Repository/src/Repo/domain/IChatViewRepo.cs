using TalbeLio.Domain.Entity;
using TalbeLio.Utility.UnitWork.Contract;

namespace TalbeLio.Repository.Repo.domain
{
    /// <summary>
    /// Repository contract over ChatView.
    /// </summary>
    public interface IChatViewRepo : IRepository<ChatView>
    {
    }
}
