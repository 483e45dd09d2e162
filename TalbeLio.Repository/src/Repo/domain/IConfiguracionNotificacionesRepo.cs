using TalbeLio.Domain.Entity;
using TalbeLio.Utility.UnitWork.Contract;

namespace TalbeLio.Repository.Repo.domain
{
    /// <summary>
    /// Repository contract over Configuracion_Notificaciones.
    /// </summary>
    public interface IConfiguracionNotificacionesRepo : IRepository<Configuracion_Notificaciones>
    {
    }
}
