using TalbeLio.Domain.Entity;
using TalbeLio.Utility.UnitWork.Contract;

namespace TalbeLio.Repository.Repo
{
    /// <summary>
    /// Repository contract over Videos.
    /// </summary>
    public interface IVideoRepo : IRepository<Videos>
    {
    }
}
