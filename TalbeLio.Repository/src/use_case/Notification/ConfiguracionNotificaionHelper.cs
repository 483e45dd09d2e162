/*
 * Loads one company's notification settings when constructed and turns their numeric type into the
 * request's notification type. The constructor calls GetByCompany, which takes the first
 * ConfiguracionNotificacionesRepo row for the company and throws if none exists or its company id
 * is zero. A constructed instance therefore always holds a row, which GetNotificacionTipo and
 * GetConfig read.
 */
using TalbeLio.Domain.Entity;
using TalbeLio.Repository.Repo;
using System;

namespace TalbeLio.Repository.use_case.Notification
{
    public class ConfiguracionNotificaionHelper
    {
        private Configuracion_Notificaciones config;

        public ConfiguracionNotificaionHelper(int companyId)
        {
            GetByCompany(companyId);
        }

        public Solicitudes.NotificacionTipo GetNotificacionTipo()
        {
            // Maps 1 to Email, 2 to Push and 3 to EmailAndPush. Any other stored value, such as 0
            // or 4, gives None.
            switch(config.Notificacion_Tipo)
            {
                case 1:
                    return Solicitudes.NotificacionTipo.Email;
                case 2:
                    return Solicitudes.NotificacionTipo.Push;
                case 3:
                    return Solicitudes.NotificacionTipo.EmailAndPush;
                default: 
                    return Solicitudes.NotificacionTipo.None;
            }
        }

        private void GetByCompany(int companyId)
        {
            try
            {
                using (var configRepo = new ConfiguracionNotificacionesRepo())
                {
                    var configuracion = configRepo.GetFisrtDefault(x => x.Compania_Id == companyId);
                    // A returned row whose Compania_Id is 0 counts as missing, the same as null.
                    if (configuracion == null || configuracion.Compania_Id == 0)
                    {
                        throw new ArgumentNullException("No tiene configuración de notificaciones");
                    }
                    this.config = configuracion;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        public Configuracion_Notificaciones GetConfig
        {
            get
            {
                return config;
            }
        }
    }
}
