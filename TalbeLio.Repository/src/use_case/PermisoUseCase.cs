/*
 * Manages leave-permission requests: it lists them by requester or pending approver, returns their
 * attached images, registers new ones after an overlap check, and changes their status. Reads go
 * through raw parameterized SQL on the PermisosView view, and writes go to the
 * Empleado_Permisos_Web table. Register and Update both resolve an internal company code to load
 * Parametros_Generales, which sets a new request's initial status and drives Notification.
 * Attachments live in a separate docs repository keyed by Codigo_Permiso and are read or written
 * only while the image feature flag is on.
 */
using TalbeLio.Domain.Entity;
using TalbeLio.Repository.Repo;
using TalbeLio.Repository.use_case.Notification;
using TalbeLio.Repository.use_case.Solicitudes;
using TalbeLio.Repository.use_case.solicitudes;
using TalbeLio.Repository.use_case.solicitudes.notificaciones;
using TalbeLio.Utility.CustomException;
using TalbeLio.Utility.Email;
using TalbeLio.Utility.File;
using TalbeLio.Utility.Log;
using TorvoNor.Models;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;

namespace TalbeLio.Repository.use_case
{
    /// <summary>
    /// Holds no fields, so calls share no state; each method opens and disposes its own
    /// repositories.
    /// </summary>
    public class PermisoUseCase
    {
        /// <summary>
        /// Builds one SELECT from a fixed view name, a WHERE on a single user column plus status
        /// and date range, and a whitelisted ORDER BY, then maps rows and optionally flags those
        /// with files. An empty-string date or a non-positive userId is rejected before any query
        /// runs.
        /// </summary>
        public List<SolicitudePermisoResponse> Get(PermisoFilterRequest request)
        {
            if (request.dateStart.Equals("") || request.dateEnd.Equals(""))
            {
                throw new Exception("Debe especificar un rango de fecha");
            }

            string userColumn;
            string orderByFilter,
                sqlQuery;
            // A null sort means "ID", and matching is case-insensitive through ToUpper. Only these
            // literal clauses reach the SQL, and an unknown sort value falls back to ascending id
            // whatever orderAsc says. Example: sort "date_register" with orderAsc false gives
            // "ORDER BY Fecha_Registro DESC".
            switch ((request.sort == null ? "ID" : request.sort.ToUpper()))
            {
                case "ID":
                    orderByFilter = $"ORDER BY id {(request.orderAsc ? "ASC" : "DESC")}";
                    break;
                case "ID_SOLRODOR":
                    orderByFilter = $"ORDER BY Id_Permiso {(request.orderAsc ? "ASC" : "DESC")}";
                    break;
                case "DATE_REGISTER":
                    orderByFilter = $"ORDER BY Fecha_Registro {(request.orderAsc ? "ASC" : "DESC")}";
                    break;
                default:
                    orderByFilter = "ORDER BY ID ASC";
                    break;
            }

            sqlQuery = "SELECT * FROM PermisosView";

            // supervisorFind decides which column userId is matched against. AprobacionPendiente
            // finds requests waiting on that approver, and EmpleadoId finds requests made by that
            // employee.
            if (request.supervisorFind)
            {
                if (request.userId <= 0)
                {
                    throw new Exception("Debe especificar el ID Supervisor");
                }
                userColumn = "AprobacionPendiente";
            }
            else
            {
                if (request.userId <= 0)
                {
                    throw new Exception("Debe especificar el ID Empleado");
                }
                userColumn = "EmpleadoId";
            }

            // userColumn is one of the two literals chosen above, and every request value goes in
            // as a parameter. The CAST to date compares calendar days only, so a row registered
            // late on dateEnd still falls inside the range.
            var whereFilter = $"WHERE {userColumn} = @userId AND Estatus = @status " +
                "AND CAST(Fecha_Registro as date) BETWEEN @dateStart AND @dateEnd";

            try
            {
                var result = new List<SolicitudePermisoResponse>();
                using (PermisosRepository permisos = new PermisosRepository())
                {
                    string query = $"{sqlQuery} {whereFilter} {orderByFilter}";
                    var parameters = new List<SqlParameter>
                    {
                        new SqlParameter("userId", request.userId),
                        new SqlParameter("status", request.status),
                        new SqlParameter("dateStart", request.dateStart),
                        new SqlParameter("dateEnd", request.dateEnd),
                    };
                    // The raw rows are materialized first and then each is copied into a response
                    // object, so the repository can be disposed before the list is used.
                    result =
                        permisos.GetSqlQuery(query, parameters).ToList()
                        .Select(p => PermisoResponseFromView(p))
                        .ToList();
                }

                // With the image feature off, HasFiles keeps its default and the docs table is
                // never queried.
                if (!new FeatureFlag().HasFeatureSolicitudePermisoImage())
                {
                    return result;
                }

                using (var permisosDocs = new SolicitudePermisoDocRepo())
                {
                    // Each row costs one count query against the docs table, and any count above
                    // zero marks that request as having files.
                    foreach (var item in result)
                    {
                        var count = permisosDocs.GetCount(x => x.Codigo_Permiso == item.id);
                        item.HasFiles = count > 0;
                    }
                }

                return result;
            }
            catch (Exception ex)
            {
                // Failures from the repositories or the feature flag come out as DomainException.
                // The validation errors above are thrown before this try and stay plain
                // exceptions.
                throw new DomainException(ex);
            }
        }

        /// <summary>
        /// Returns every stored attachment for the request id, each recompressed through
        /// ImageHelper and encoded as base64, along with its name and date. A request with no
        /// attachments yields an empty list.
        /// </summary>
        public List<SolicitudeImageAttached> GetFiles(int solicitudeId)
        {
            var result = new List<SolicitudeImageAttached>();
            try
            {
                using (var permisosDocs = new SolicitudePermisoDocRepo())
                {
                    var query = permisosDocs.Get(x => x.Codigo_Permiso == solicitudeId)
                        .ToList();

                    if (query != null)
                    {
                        result.AddRange(query.Select(x => new SolicitudeImageAttached
                        {
                            Fecha = x.Fecha,
                            Image = Convert.ToBase64String(ImageHelper.CompressImage(x.Foto, 60, 800)),
                            Nombre = x.Nombre
                        }));
                    }
                }

                return result;
            }
            catch (Exception ex)
            {
                throw new DomainException(ex);
            }
        }

        /// <summary>
        /// Runs the steps in order: validate ids, reject overlapping requests, resolve supervisor
        /// and company settings, insert, read the new row back for its id, store attachments, then
        /// notify. Returns false only when the insert affects no rows.
        /// </summary>
        public async Task<bool> Register(PermisoRegisterRequest request)
        {
            if (request.companyId <= 0)
            {
                throw new Exception("Debe especificar el ID de empresa");
            }
            if (request.employeeId <= 0)
            {
                throw new Exception("Debe especificar el ID del empleado");
            }
            if (request.motivoId <= 0)
            {
                throw new Exception("Debe especificar el motivo");
            }

            try
            {
                using (PermisosRepository permisos = new PermisosRepository())
                {
                    // Two requests overlap when the existing one starts or ends inside the new
                    // range, or contains the new start. Example: existing 10–15 and new 12–20
                    // conflict because Fecha_Hasta 15 falls between 12 and 20. Rows with Estatus 5
                    // are not considered.
                    string sqlQuery = @"SELECT * FROM PermisosView
                    WHERE EmpleadoId = @employeeId AND Estatus <> 5 
                    AND (
	                Fecha_Desde BETWEEN @dateStart AND @dateEnd OR  
	                Fecha_Hasta BETWEEN @dateStart AND @dateEnd OR
	                @dateStart BETWEEN Fecha_Desde AND Fecha_Hasta
                    )";
                    var parameters = new List<SqlParameter>
                    {
                        new SqlParameter("employeeId", request.employeeId),
                        new SqlParameter("dateStart", request.dateStart),
                        new SqlParameter("dateEnd", request.dateEnd),
                    };
                    if (permisos.GetSqlQuery(sqlQuery, parameters).ToList().Count > 0)
                    {
                        // This code-like message is caught below and rethrown as the same
                        // exception, so it reaches callers unwrapped, unlike errors in the next
                        // block.
                        throw new Exception("EXISTE_SOLICITUD_CON_MISMA_FECHA");
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

            try
            {
                var supervisorId = 0;
                var companyInternalId = 0;

                using (var repo = new EmpleadoRepo())
                {
                    Empleados empleado = repo.GetFisrtDefault(x => x.Numero_Compania == request.companyId &&
                        x.Codigo_Empleado == request.employeeId);
                    if (empleado == null)
                    {
                        throw new Exception("El empleado no existe en la empresa");
                    }
                    // A null supervisor or internal company becomes 0. A 0 supervisor then fails
                    // the check below, and a 0 company simply matches no settings row.
                    supervisorId = empleado.Supervisor_Codigo ?? default;
                    companyInternalId = empleado.Compania_Interna ?? default;
                }

                if (supervisorId <= 0)
                {
                    throw new Exception("El empleado no tiene supervisor asignado");
                }

                // Counts whole days from dateStart to dateReturn, truncating any partial day. For
                // example, Monday 08:00 to Wednesday 08:00 gives 2.
                var days = (request.dateReturn - request.dateStart).Days; 

                Parametros_Generales parametrosGenerales;
                using (var repo = new ParametroGeneralesRepo())
                {
                    // May be null when the internal company has no settings row. The status choice
                    // and Notification both handle that case.
                    parametrosGenerales = repo.GetFisrtDefault(x => x.Compania_Codigo == companyInternalId);
                }

                using (PermisosRepository repo = new PermisosRepository())
                {
                    // Besides the request values, the insert writes fixed start and end hours,
                    // zero for base_calculo and Total_Horas, and the server's current time as
                    // Fecha_Registro.
                    string sqlQuery = @"INSERT INTO Empleado_Permisos_Web ( Empleado, Motivo, Fecha_Desde, Fecha_Hasta,
                    Observaciones, base_calculo, horadesde, horahasta, Estatus, AprobacionPendiente,
                    Total_Horas, Total_Dias, Fecha_Retorno, Fecha_Registro) 
                    VALUES ( @employeeId, @motivoId, @dateStart, @dateEnd, @comment, 0, '1900-01-01 08:00:00.000', 
                    '1900-01-01 17:00:00.000', @status, @supervisorId, 0, @days, @dateReturn, GETDATE() )";
                    // When settings are missing or EnviarSupervisor is true the request starts as
                    // Pendiente; otherwise it is stored already Aprobado.
                    var parameters = new List<SqlParameter>
                    {
                        new SqlParameter("employeeId", request.employeeId),
                        new SqlParameter("motivoId", request.motivoId),
                        new SqlParameter("dateStart", request.dateStart),
                        new SqlParameter("dateEnd", request.dateEnd),
                        new SqlParameter("comment", request.comment),
                        new SqlParameter("status", (parametrosGenerales?.EnviarSupervisor ?? true) ? (int)StatusSolicitude.Pendiente : (int)StatusSolicitude.Aprobado),
                        new SqlParameter("supervisorId", supervisorId),
                        new SqlParameter("days", days),
                        new SqlParameter("dateReturn", request.dateReturn)
                    };
                    // Reports success as at least one affected row.
                    var updateResult = repo.ExecuteSqlQuery(sqlQuery, parameters) > 0;

                    if (!updateResult)
                    {
                        return false;
                    }

                    // The INSERT does not return the new id, so the id is taken from the latest
                    // matching row by Fecha_Registro for the same employee, motive and approver.
                    var permiso = repo.GetSqlQuery(@"SELECT TOP 1 * from PermisosView WHERE EmpleadoId = @employeeId 
                               AND Estatus <> 5 AND MotivoId = @motivoId AND AprobacionPendiente = @supervisorId ORDER BY Fecha_Registro DESC",
                    new List<SqlParameter>()
                    {
                        new SqlParameter("employeeId", request.employeeId),
                        new SqlParameter("motivoId", request.motivoId),
                        new SqlParameter("supervisorId", supervisorId)
                    }).ToList();

                    if(permiso == null)
                    {
                        return updateResult;
                    }

                    // An empty result gives id 0, which makes Notification return without sending.
                    int solicitudId = permiso.Count > 0 ? permiso[0].id : 0;

                    if(new FeatureFlag().HasFeatureSolicitudePermisoImage() && request.attachedImages != null && request.attachedImages.Count > 0)
                    {
                        using (var permisosDocs = new SolicitudePermisoDocRepo())
                        {
                            foreach (var item in request.attachedImages)
                            {
                                // Each image name is cut to 250 characters and its base64 text is
                                // decoded. Malformed base64 throws and is wrapped in
                                // DomainException by the catch below.
                                permisosDocs.Create(new Empleado_Permisos_Web_Docs()
                                {
                                    Codigo_Permiso = solicitudId,
                                    Nombre = FileName.TruncateImageName(item.Nombre, 250),
                                    Foto = Convert.FromBase64String(item.Image),
                                    Fecha = item.Fecha
                                });
                            }
                        }
                    }

                    // Errors inside Notification's try are logged rather than rethrown, so a
                    // failed send does not change the value returned.
                    await Notification(
                        TipoSolicitudEnum.PermisoSolicitud, request.companyId,
                        solicitudId, supervisorId, parametrosGenerales);

                    return updateResult;
                }
            }
            catch (Exception ex)
            {
                throw new DomainException(ex);
            }

        }

        /// <summary>
        /// Sets the status, approver and approval date on a single request, and for annulment also
        /// stores a reason, then notifies. The result is whether a row changed, but the
        /// notification step runs either way.
        /// </summary>
        public async Task<bool> Update(PermisoUpdateRequest request)
        {
            if (request.status <= 0)
            {
                throw new Exception("Debe especificar el estatus");
            }
            
            // Only annulment needs a reason. Null or "" is rejected, while whitespace passes.
            if(request.status == (int)PermisosStatusEnum.Anulacion)
            {
                if (request.reason == null || request.reason.Equals(""))
                {
                    throw new Exception("Debe especificar la razón de anulación");
                }
            }

            if (request.userId <= 0)
            {
                throw new Exception("Debe especificar el ID del empleado que está actualizando");
            }

            try
            {
                using (PermisosRepository repo = new PermisosRepository())
                {
                    var parameters = new List<SqlParameter>
                    {
                        new SqlParameter("id", request.id),
                        new SqlParameter("userId", request.userId),
                        new SqlParameter("status", request.status),
                    };
                    // The two statements differ only in writing Razon_Rechazo, so non-annulment
                    // updates leave any earlier reason as it was.
                    var sqlUpdateQuery = "";
                    if(request.status == (int)PermisosStatusEnum.Anulacion)
                    {
                        parameters.Add(new SqlParameter("reason", request.reason));
                        sqlUpdateQuery = @"UPDATE Empleado_Permisos_Web
                        SET  Razon_Rechazo = @reason,
                            Usuario_Aprobacion = @userId,
                            Fecha_Aprobacion = CAST(GETDATE() as DATE),       
                            Estatus = @status
                        WHERE id = @id";
                    } else
                    {
                        sqlUpdateQuery = @"UPDATE Empleado_Permisos_Web
                        SET Usuario_Aprobacion = @userId,
                            Fecha_Aprobacion = CAST(GETDATE() as DATE),       
                            Estatus = @status
                        WHERE id = @id";
                    }
                    
                    var updateResult = repo.ExecuteSqlQuery(sqlUpdateQuery, parameters) > 0;
                    var companyInternalId = 0;
                    // The internal company is taken from the updating user, not from the
                    // requester. If no matching employee exists, reading Compania_Interna throws
                    // and ends up as DomainException.
                    using (var empleRepo = new EmpleadoRepo())
                    {
                        var empleado = empleRepo.GetFisrtDefault(x => x.Numero_Compania == request.companyId &&
                        x.Codigo_Empleado == request.userId);
                        companyInternalId = empleado.Compania_Interna ?? default;
                    }

                    Parametros_Generales parametrosGenerales;
                    using (var repoPG = new ParametroGeneralesRepo())
                    {
                        parametrosGenerales = repoPG.GetFisrtDefault(x => x.Compania_Codigo == companyInternalId);
                    }

                    // Annulment maps to PermisoAnulacion, and every other status is notified as
                    // PermisoAprobacion.
                    var tipoNot = request.status == (int)PermisosStatusEnum.Anulacion ? TipoSolicitudEnum.PermisoAnulacion : TipoSolicitudEnum.PermisoAprobacion;

                    // The updating user fills the supervisorId slot, so that user appears as the
                    // supervisor in the messages.
                    await Notification(tipoNot, request.companyId,
                        request.id, request.userId, parametrosGenerales);

                    return updateResult;
                }
            }
            catch (Exception ex)
            {
                throw new DomainException(ex);
            }
        }

        /// <summary>
        /// Exits quietly when the notification flag is off, the id is 0, settings are missing or
        /// have Compania_Codigo 0, or the company's channel is None. Otherwise it loads the request
        /// and both people, composes an email and a push payload, and hands both to one sender.
        /// </summary>
        private async Task Notification(
            TipoSolicitudEnum tipoSolicitud,
            int companyId,
            int solicitudId,
            int supervisorId,
            Parametros_Generales parametros)
        {
            if (!new FeatureFlag().HasFeatureSolicitudeNotifcation())
            {
                return;
            }

            if (solicitudId == 0)
                return;

            if (parametros == null || parametros.Compania_Codigo == 0)
                return;

            try
            {
                var configHelper = new ConfiguracionNotificaionHelper(companyId);
                var notificacionTipo = configHelper.GetNotificacionTipo();
                if(notificacionTipo == NotificacionTipo.None)
                {
                    return;
                }

                EmailComposition composition = null;
                NotificationRequest request = null;

                PermisosView solicitud;
                using (var repo = new PermisosRepository())
                {
                    solicitud = repo.GetFisrtDefault(
                        x => x.id == solicitudId);
                }

                // A null EmpleadoId on the view row is passed as 0.
                Employee empleado = new Empleado().getById(
                    companyId,
                    solicitud.EmpleadoId.GetValueOrDefault(),
                    inclirMensajes: false,
                    statusValid: true,
                    emailValid: true);

                Employee supervisor = new Empleado().getById(
                    companyId,
                    supervisorId,
                    inclirMensajes: false,
                    statusValid: true,
                    emailValid: true);

                var emailNotification = new EmailMessages(
                    configHelper.GetConfig,
                    parametros);

                // A push payload is built for each of the three types, but an email only when
                // EnviarEmail is set; otherwise a null composition goes to Send. Any other type
                // leaves both null.
                switch (tipoSolicitud)
                {
                    case TipoSolicitudEnum.PermisoSolicitud:
                        if (parametros.EnviarEmail)
                        {
                            composition = emailNotification.PermisosSolicitud(solicitud, supervisor, empleado);
                        }
                        // The new-request push takes both supervisor and employee, while the
                        // approval and annulment pushes take only the employee.
                        request = PushMessages.PermisosSolicitud(
                            companyId, solicitudId, supervisor, empleado, parametros);

                        break;
                    case TipoSolicitudEnum.PermisoAprobacion:
                        if (parametros.EnviarEmail)
                        {
                            composition = emailNotification.PermisosAprobacion(solicitud, supervisor, empleado);                              
                        }
                        request = PushMessages.PermisosAprobacion(
                            companyId, solicitudId, empleado);
                        break;
                    case TipoSolicitudEnum.PermisoAnulacion:
                        if (parametros.EnviarEmail)
                        {
                            composition = emailNotification.PermisosAnulacion(solicitud, supervisor, empleado);
                        }
                        request = PushMessages.PermisosAnulacion(
                              companyId, solicitudId, empleado);
                        break;
                }
                
                await new SolicitudNotificacion(configHelper.GetConfig)
                    .Send(notificacionTipo, composition, request);
            }
            catch (Exception ex)
            {
                // Exceptions are logged with their message and swallowed, so the caller's database
                // result is never undone by a notification error.
                Log.Create(ex, ex.Message);
            }
        }

        /// <summary>
        /// Copies each same-named view column into the response. HasFiles is not set here; Get
        /// fills it afterwards when the image feature is on.
        /// </summary>
        public SolicitudePermisoResponse PermisoResponseFromView(PermisosView p)
        {
            return new SolicitudePermisoResponse()
            {
                id = p.id,
                Id_Permiso = p.Id_Permiso,
                MotivoId = p.MotivoId,
                Fecha_Desde = p.Fecha_Desde,
                Fecha_Hasta = p.Fecha_Hasta,
                Fecha_Registro = p.Fecha_Registro,
                Fecha_Retorno = p.Fecha_Retorno,
                Fecha_Aprobacion = p.Fecha_Aprobacion,
                Observaciones = p.Observaciones,
                Razon_Rechazo = p.Razon_Rechazo,
                Usuario_Aprobacion = p.Usuario_Aprobacion,
                Estatus = p.Estatus,
                AprobacionPendiente = p.AprobacionPendiente,
                EmpleadoId = p.EmpleadoId,
                MotivoDescription = p.MotivoDescription,
                EmpleadoNombre = p.EmpleadoNombre,
                UsuarioAprobacionNombre = p.UsuarioAprobacionNombre,
                AprobacionPendienteNombre = p.AprobacionPendienteNombre
            };
        }
    }

}
