/*
 * Lets a supervisor list vacation requests and approve or reject them, sending a notification
 * after each successful status change. The list query filters SolicitudVacacionesView by
 * supervisor, status and registration date range, and appends an ORDER BY chosen from a fixed set.
 * Update writes the new status with the approver and today's date, adding the rejection reason
 * when rejecting, and then calls Notification with the kind derived from that status. Notification
 * reads the request by id, loads both employees and the company settings, builds the matching
 * email and push message, and logs rather than rethrows any error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TalbeLio.Domain.Entity;
using TalbeLio.Repository.Repo;
using TalbeLio.Repository.use_case.solicitudes;
using TalbeLio.Utility.CustomException;
using System.Data.SqlClient;
using TalbeLio.Repository.use_case.Notification;
using System.Threading.Tasks;
using TalbeLio.Utility.Log;
using TalbeLio.Repository.use_case.Solicitudes;
using TalbeLio.Repository.use_case.solicitudes.notificaciones;

namespace TalbeLio.Repository.use_case
{
    public class SolicitudVacaciones
    {
        /// <summary>
        /// Validation runs before the try block, so a missing supervisor, status or date surfaces
        /// as a plain exception; only query failures become DomainException.
        /// </summary>
        public List<SolicitudVacacionesView> get(SolicitudVacacionesQuery request)
        {
            if (request.supervisorId <= 0)
            {
                throw new Exception("Debe especificar el ID Supervisor");
            }

            if (request.status <= 0)
            {
                throw new Exception("Debe especificar el Status");
            }

            // Only an empty string counts as missing here. The dates then go as SQL parameters
            // compared against the registration date cast to date, so both ends of the BETWEEN
            // range are inclusive.
            if (request.dateStart.Equals("") || request.dateEnd.Equals(""))
            {
                throw new Exception("Debe especificar un rango de fecha");
            }

            try
            {
                string sqlQueryBase = @"SELECT * FROM SolicitudVacacionesView 
                WHERE Supervisor = @supervisorId AND Estatus = @status AND CAST(Fecha_Registro as date) BETWEEN @dateStart AND @dateEnd";
                string sqlQuerySort;
                // A null sort means ID, and the key is upper-cased. For example, "date_register"
                // with orderAsc false gives ORDER BY Fecha_Registro DESC.
                switch (request.sort == null ? "ID" : request.sort.ToUpper())
                {
                    case "ID":
                        sqlQuerySort = String.Format("ORDER BY IdSolicitud {0}", request.orderAsc ? "ASC" : "DESC");
                        break;
                    case "DATE_REGISTER":
                        sqlQuerySort = String.Format("ORDER BY Fecha_Registro {0}", request.orderAsc ? "ASC" : "DESC");
                        break;
                    default:
                        // Any unknown key falls back to ascending id order and ignores orderAsc.
                        // Only fixed text is joined into the query string, while request values
                        // stay in parameters.
                        sqlQuerySort = "ORDER BY IdSolicitud ASC";
                        break;
                }

                using (SolivitudVacacionesRepository repo = new SolivitudVacacionesRepository())
                {
                    List<SqlParameter> sqlParameters = new List<SqlParameter> {
                        new SqlParameter ("supervisorId", request.supervisorId),
                        new SqlParameter ("status", request.status),
                        new SqlParameter("dateStart",request.dateStart),
                        new SqlParameter ("dateEnd", request.dateEnd)
                    };

                    // The base query and sort clause are joined with a space, and ToList runs
                    // before the repository is disposed.
                    return repo.GetSqlQuery(String.Format("{0} {1}", sqlQueryBase, sqlQuerySort), sqlParameters).ToList();
                }
            }
            catch (Exception e)
            {
                throw new DomainException(e);
            }
        }

        /// <summary>
        /// Rejection requires a non-empty reason; null is tested before Equals, so a null reason
        /// gets the validation message.
        /// </summary>
        public async Task<bool> Update(VacacionesUpdateRequest request)
        {
            if (request.status <= 0)
            {
                throw new Exception("Debe especificar el estatus");
            }

            if (request.status == (int)StatusSolicitude.Rechazado)
            {
                if (request.reasonToCancel == null || request.reasonToCancel.Equals(""))
                {
                    throw new Exception("Debe especificar la razón de anulación");
                }
            }

            if (request.supervisorId <= 0)
            {
                throw new Exception("Debe especificar el ID del Supervisor");
            }

            try
            {
                using (SolicitudRepo repo = new SolicitudRepo())
                {
                    List<SqlParameter> sqlParameters = new List<SqlParameter>
                    {
                        new SqlParameter ("id", request.id),
                        new SqlParameter ("supervisorId", request.supervisorId),
                        new SqlParameter ("status", request.status),
                    };

                    string sqlQueryUpdate = "";
                    // Rejection also writes Razon_Rechazo. Both branches stamp Usuario_Aprobacion
                    // with the supervisor and Fecha_Aprobacion with today's date, so the same
                    // fields record approval and rejection.
                    if (request.status == (int)StatusSolicitude.Rechazado)
                    {
                        sqlParameters.Add(new SqlParameter("reason", request.reasonToCancel));
                        sqlQueryUpdate = @"UPDATE wSolicitud_Vacaciones 
                        SET Razon_Rechazo = @reason, 
                            Estatus = @status, 
                            Fecha_Aprobacion = CAST(GETDATE() as DATE), 
                            Usuario_Aprobacion = @supervisorId  
                        WHERE IdSolicitud = @id";
                    }
                    else
                    {
                        sqlQueryUpdate = @"UPDATE wSolicitud_Vacaciones 
                        SET Usuario_Aprobacion = @supervisorId,
                            Fecha_Aprobacion = CAST(GETDATE() as DATE),       
                            Estatus = @status
                        WHERE IdSolicitud = @id";
                    }

                    // When no row matches the id, the method returns false and no notification is
                    // sent.
                    bool isSuccess = repo.ExecuteSqlQuery(sqlQueryUpdate, sqlParameters) > 0;

                    if (!isSuccess)
                    {
                        return false;
                    }

                    // Rejected status maps to VacacionesAnulacion and every other status to
                    // VacacionesAprobacion. The update is already saved at this point, and
                    // notification errors are logged inside Notification.
                    await Notification(request.status == (int)StatusSolicitude.Rechazado ? TipoSolicitudEnum.VacacionesAnulacion : TipoSolicitudEnum.VacacionesAprobacion, request.companyId, request.id);

                    return isSuccess;
                }

            }
            catch (Exception e)
            {
                throw new DomainException(e);
            }
        }

        private async Task Notification(TipoSolicitudEnum tipoSolicitud, int companyId, int solicitudId)
        {
            try
            {
                if (!new FeatureFlag().HasFeatureSolicitudeNotifcation())
                {
                    return;
                }

                var handle = new ConfiguracionNotificaionHelper(companyId);
                var tipo = handle.GetNotificacionTipo();

                if (tipo == Solicitudes.NotificacionTipo.None)
                {
                    return;
                }

                SolicitudVacacionesView solicitud;

                using (SolivitudVacacionesRepository sr = new SolivitudVacacionesRepository())
                {
                    // The request is read from the view by id; if none is found, reading its
                    // fields below throws and the catch logs it.
                    solicitud = sr.GetFisrtDefault(x => x.IdSolicitud == solicitudId);
                }

                // Unlike the general request notification, both employees are loaded with
                // statusValid true as well as emailValid true.
                var solicitante = new Empleado().getById(companyId, solicitud.Codigo_Empleado.GetValueOrDefault(), inclirMensajes: false, statusValid: true, emailValid: true);
                var supervisor = new Empleado().getById(companyId, solicitud.Supervisor.GetValueOrDefault(), inclirMensajes: false, statusValid: true, emailValid: true);

                Parametros_Generales configGenerales;
                using (ParametroGeneralesRepo pgr = new ParametroGeneralesRepo())
                {
                    // Settings follow the requester's internal company, not companyId.
                    configGenerales = pgr.GetFisrtDefault(x => x.Compania_Codigo == solicitante.Compania_Interna);
                }

                var email = new EmailMessages(handle.GetConfig, configGenerales);

                TalbeLio.Utility.Email.EmailComposition emailComposition = null;
                TorvoNor.Models.NotificationRequest pushMessage = null;
                // Only the two vacation kinds are handled; any other value leaves both the email
                // and the push message null when Send is called.
                switch (tipoSolicitud)
                {
                    case TipoSolicitudEnum.VacacionesAprobacion:
                        emailComposition = email.VacacionesAprobaciones(solicitud, supervisor, solicitante);
                        pushMessage = PushMessages.VacacionesAprobacion(companyId, solicitudId, solicitante);
                        break;
                    case TipoSolicitudEnum.VacacionesAnulacion:
                        emailComposition = email.VacacionesAnulacion(solicitud, supervisor, solicitante);
                        pushMessage = PushMessages.VacacionesAnulacion(companyId, solicitudId, solicitante);
                        break;
                }
                await new SolicitudNotificacion(handle.GetConfig).Send(tipo, emailComposition, pushMessage);
            }
            catch (Exception e)
            {
                // Errors are logged and swallowed, so a saved status change still reports success.
                Log.Create(e, e.Message);
            }
        }
    }
}
