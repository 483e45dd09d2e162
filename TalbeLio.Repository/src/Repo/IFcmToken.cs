using TalbeLio.Domain.Entity;
using TalbeLio.Utility.UnitWork.Contract;

namespace TalbeLio.Repository.Repo
{
    /// <summary>
    /// Repository contract over Fcm_Token.
    /// </summary>
    public interface IFcmToken : IRepository<Fcm_Token>
    {
    }
}
