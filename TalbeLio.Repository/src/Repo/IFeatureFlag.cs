using TalbeLio.Domain.Entity;
using TalbeLio.Utility.UnitWork.Contract;

namespace TalbeLio.Repository.Repo
{
    /// <summary>
    /// Repository contract over Feature_Flag.
    /// </summary>
    public interface IFeatureFlag : IRepository<Feature_Flag>
    {
    }
}
