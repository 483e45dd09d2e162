/*
 * Repository for Configuracion_Notificaciones rows, exposed through
 * IConfiguracionNotificacionesRepo; the constructor gives each instance a new TalbeLioDb as
 * contexto.
 */
using TalbeLio.Domain.Entity;
using TalbeLio.Repository.Repo.domain;
using TalbeLio.Utility.UnitWork;

namespace TalbeLio.Repository.Repo
{
    public class ConfiguracionNotificacionesRepo : Repository<Configuracion_Notificaciones>, IConfiguracionNotificacionesRepo
    {
        public ConfiguracionNotificacionesRepo()
        {
            this.contexto = new TalbeLioDb();
        }
    }
}
