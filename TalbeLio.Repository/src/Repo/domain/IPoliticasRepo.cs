using TalbeLio.Domain.Entity;
using TalbeLio.Utility.UnitWork.Contract;

namespace TalbeLio.Repository.Repo.domain
{
    /// <summary>
    /// Repository contract over Politicas.
    /// </summary>
    public interface IPoliticasRepo : IRepository<Politicas>
    {
    }
}
