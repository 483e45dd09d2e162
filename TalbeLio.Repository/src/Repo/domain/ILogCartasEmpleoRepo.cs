using TalbeLio.Domain.Entity;
using TalbeLio.Utility.UnitWork.Contract;

namespace TalbeLio.Repository.Repo.domain
{
    /// <summary>
    /// Repository contract over Logs_cartas_empleo.
    /// </summary>
    public interface ILogCartasEmpleoRepo : IRepository<Logs_cartas_empleo>
    {
    }
}
