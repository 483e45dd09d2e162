using TalbeLio.Domain.Entity;
using TalbeLio.Utility.UnitWork.Contract;

namespace TalbeLio.Repository.Repo
{
    /// <summary>
    /// Repository contract over Tipos_Licencias.
    /// </summary>
    public interface ITipoLicencia : IRepository<Tipos_Licencias>
    {
    }
}
