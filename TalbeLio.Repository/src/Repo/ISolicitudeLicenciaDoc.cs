using TalbeLio.Domain.Entity;
using TalbeLio.Utility.UnitWork.Contract;

namespace TalbeLio.Repository.Repo
{
    /// <summary>
    /// Repository contract over Empleado_Licencias_Web_Docs.
    /// </summary>
    public interface ISolicitudeLicenciaDoc : IRepository<Empleado_Licencias_Web_Docs>
    {
    }
}
