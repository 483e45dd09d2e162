using TalbeLio.Domain.Entity;
using TalbeLio.Utility.UnitWork.Contract;

namespace TalbeLio.Repository.Repo
{
    /// <summary>
    /// Repository contract over Empleado_Permisos_Web_Docs.
    /// </summary>
    public interface ISolicitudePermisoDoc : IRepository<Empleado_Permisos_Web_Docs>
    {
    }
}
