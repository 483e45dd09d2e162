using TalbeLio.Domain.Entity;
using TalbeLio.Utility.UnitWork.Contract;

namespace TalbeLio.Repository.Repo.domain
{
    /// <summary>
    /// Repository contract over Chats_Autoservicio.
    /// </summary>
    public interface IChatRRHHRepo : IRepository<Chats_Autoservicio>
    {
    }
}
