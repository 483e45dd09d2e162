using TalbeLio.Domain.Entity;
using TalbeLio.Utility.UnitWork.Contract;

namespace TalbeLio.Repository.Repo
{
    /// <summary>
    /// Repository contract over Tipo_Solicitud_Varias.
    /// </summary>
    public interface ITipoSolicitud : IRepository<Tipo_Solicitud_Varias>
    {
    }
}
