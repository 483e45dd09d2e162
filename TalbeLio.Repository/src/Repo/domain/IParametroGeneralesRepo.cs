using TalbeLio.Domain.Entity;
using TalbeLio.Utility.UnitWork.Contract;

namespace TalbeLio.Repository.Repo.domain
{
    /// <summary>
    /// Repository contract over Parametros_Generales.
    /// </summary>
    public interface IParametroGeneralesRepo : IRepository<Parametros_Generales>
    {
    }
}
