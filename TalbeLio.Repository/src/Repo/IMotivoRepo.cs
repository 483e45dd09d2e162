using TalbeLio.Domain.Entity;
using TalbeLio.Utility.UnitWork.Contract;

namespace TalbeLio.Repository.Repo
{
    /// <summary>
    /// Repository contract over Motivo.
    /// </summary>
    public interface IMotivoRepo : IRepository<Motivo>
    {
    }
}
