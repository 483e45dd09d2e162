/*
 * Manages leave requests: it lists them for an employee or a supervisor within a date range,
 * returns their attached images, registers new ones and approves or rejects them. Each public
 * method checks its input before its try block and opens short-lived repositories for the queries
 * it needs. Register and Update find a company's internal code from an employee record and use it
 * to load Parametros_Generales, which sets the initial status and whether email is sent. They then
 * pass control to the private Notification method, which logs its own failures instead of raising
 * them. Feature flags switch image handling and notifications on or off, and repository errors are
 * mostly rethrown wrapped in DomainException.
 */
using TalbeLio.Domain.Entity;
using TalbeLio.Repository.Repo;
using TalbeLio.Repository.use_case.Notification;
using TalbeLio.Repository.use_case.solicitudes;
using TalbeLio.Repository.use_case.solicitudes.notificaciones;
using TalbeLio.Utility.CustomException;
using TalbeLio.Utility.Email;
using TalbeLio.Utility.File;
using TalbeLio.Utility.Log;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;

namespace TalbeLio.Repository.use_case.Solicitudes.License
{
    /// <summary>
    /// Creates every repository inside a using block per call, so an instance keeps no state
    /// between calls.
    /// </summary>
    public class LicenciaUseCase
    {
        /// <summary>
        /// Builds a filtered SELECT over LicenciaView with a fixed ORDER BY clause and passes the
        /// filter values as SQL parameters. It maps each row through LicenciaResponseFromView and,
        /// when the image feature is on, marks which rows have attached documents. Validation
        /// exceptions are thrown before the try block, so they reach the caller as plain Exceptions
        /// rather than DomainException.
        /// </summary>
        public List<SolicitudeLicenciaResponse> Get(LicenciaFilterRequest request)
        {
            // Empty strings are rejected here. The bounds are later compared against
            // CAST(Fecha_Registro as date), so both days are included in full.
            if (request.DateStart.Equals("") || request.DateEnd.Equals(""))
            {
                throw new Exception("Debe especificar un rango de fecha");
            }

            //Order fram request
            string order = request.Sort == null ? "ID" : request.Sort.ToUpper();
            string orderRequest;
            // The ORDER BY text is built only from the literals below, because column names and
            // directions cannot be passed as SQL parameters.
            switch (order)
            {
                case "ID":
                    orderRequest = string.Format("ORDER BY id {0}", request.OrderAsc ? "ASC" : "DESC");
                    break;

                case "ID_SOLRODOR":
                    orderRequest = string.Format("ORDER BY Id_Licencia {0}", request.OrderAsc ? "ASC" : "DESC");
                    break;

                case "DATE_REGISTER":
                    orderRequest = string.Format("ORDER BY Fecha_Registro {0}", request.OrderAsc ? "ASC" : "DESC");
                    break;

                // An unrecognised Sort value ignores OrderAsc and always sorts ascending by ID.
                default:
                    orderRequest = "ORDER BY ID ASC";
                    break;
            }

            string sqlQuery = "SELECT * FROM LicenciaView";
            string userColumn;
            // SupervisorFind selects which column UserId is matched against. A supervisor sees the
            // requests assigned to them through AprobacionPendiente, and an employee sees their
            // own through EmpleadoId.
            if (request.SupervisorFind)
            {
                if (request.UserId <= 0)
                {
                    throw new Exception("Debe especificar el ID Supervisor");
                }
                userColumn = "AprobacionPendiente";
            }
            else
            {
                if (request.UserId <= 0)
                {
                    throw new Exception("Debe especificar el ID Empleado");
                }
                userColumn = "EmpleadoId";
            }

            // userColumn can only be one of the two literals above, so concatenating it into the
            // SQL adds no request text. Status must match exactly.
            string whereFilter = "WHERE " + userColumn + " = @userId AND Estatus = @status AND CAST(Fecha_Registro as date) BETWEEN @dateStart AND @dateEnd";

            try
            {
                List<SolicitudeLicenciaResponse> result = new List<SolicitudeLicenciaResponse>();
                using (var repo = new LicenciaRepository())
                {
                    // Produces "SELECT * FROM LicenciaView WHERE ... ORDER BY ...", with single
                    // spaces between the three parts.
                    string sql = string.Format("{0} {1} {2}", sqlQuery, whereFilter, orderRequest);
                    var parameters = new List<SqlParameter>
                    {
                        new SqlParameter("userId", request.UserId),
                        new SqlParameter("status", request.Status),
                        new SqlParameter("dateStart", request.DateStart),
                        new SqlParameter("dateEnd", request.DateEnd),
                    };
                    result = repo.GetSqlQuery(sql, parameters).ToList().Select(p => this.LicenciaResponseFromView(p)).ToList();
                }

                // When the flag is off, HasFiles keeps its default value and no document queries
                // run.
                if (!new FeatureFlag().HasFeatureSolicitudeLicenciaImage())
                {
                    return result;
                }

                using (var repoDoc = new SolicitudeLicenciaDocRepo())
                {
                    foreach (SolicitudeLicenciaResponse item in result)
                    {
                        // Runs one count query per returned row, so the cost grows with the size
                        // of the result.
                        int fileCount = repoDoc.GetCount(x => x.Codigo_Licencia == item.Id);
                        item.HasFiles = fileCount > 0;
                    }
                }


                return result;
            }
            catch (Exception ex)
            {
                // Any failure from the queries or the mapping reaches the caller wrapped in
                // DomainException.
                throw new DomainException(ex);
            }
        }

        /// <summary>
        /// Loads every document stored for one request and returns each image recompressed through
        /// ImageHelper.CompressImage with arguments 60 and 800, then Base64-encoded. It returns an
        /// empty list when the request has no documents, and unlike Get it does not check the image
        /// feature flag.
        /// </summary>
        public List<SolicitudeImageAttached> GetFiles(int solicitudeId)
        {
            List<SolicitudeImageAttached> images = new List<SolicitudeImageAttached>();
            try
            {
                using (var repoDoc = new SolicitudeLicenciaDocRepo())
                {
                    List<Empleado_Licencias_Web_Docs> documents =
                        repoDoc.Get(x => x.Codigo_Licencia == solicitudeId).ToList();
                    if (documents != null)
                    {
                        // A null Fecha becomes DateTime.MinValue through GetValueOrDefault.
                        images.AddRange(documents.Select(x => new SolicitudeImageAttached
                        {
                            Fecha = x.Fecha.GetValueOrDefault(),
                            Image = Convert.ToBase64String(ImageHelper.CompressImage(x.Foto, 60, 800)),
                            Nombre = x.Nombre
                        }).ToList());
                    }
                }

                return images;
            }
            catch (Exception ex)
            {
                throw new DomainException(ex);
            }
        }

        /// <summary>
        /// Runs in this order: an overlap check, a lookup of the employee's supervisor and company
        /// parameters, the insert, a re-read to get the new row's Id, optional attachment inserts,
        /// and finally the notification. It returns false only when the insert reports no affected
        /// rows.
        /// </summary>
        public async Task<bool> Register(LicenciaRegisterRequest request)
        {
            // Only the IDs are checked here. The dates are used as they arrive.
            if (request.CompanyId <= 0)
            {
                throw new Exception("Debe especificar el ID de empresa");
            }

            if (request.EmployeeId <= 0)
            {
                throw new Exception("Debe especificar el ID del empleado");
            }

            if (request.MotivoId <= 0)
            {
                throw new Exception("Debe especificar el motivo");
            }

            if (request.TipoId <= 0)
            {
                throw new Exception("Debe especificar el tipo");
            }

            try
            {
                using (var repo = new LicenciaRepository())
                {
                    // A new range overlaps an existing one when the existing start or end falls
                    // inside it, or when the new start falls inside the existing range. For
                    // example, with an existing 10–15 and a new 12–20, Fecha_Hasta 15 lies between
                    // 12 and 20, so the request is refused. Rows with Estatus 5 are not
                    // considered.
                    string sql = @"SELECT * FROM LicenciaView 
                    WHERE EmpleadoId = @employeeId AND Estatus <> 5 
                    AND (
	                    Fecha_Desde BETWEEN @dateStart AND @dateEnd OR  
	                    Fecha_Hasta BETWEEN @dateStart AND @dateEnd OR
	                    @dateStart BETWEEN Fecha_Desde AND Fecha_Hasta
                    )";
                    var parameters = new List<SqlParameter>
                {
                    new SqlParameter("employeeId", request.EmployeeId),
                    new SqlParameter("dateStart", request.DateStart),
                    new SqlParameter("dateEnd", request.DateEnd),
                };
                    List<LicenciaView> duplicates = repo.GetSqlQuery(sql, parameters).ToList();
                    if (duplicates.Count > 0)
                    {
                        // The catch below rethrows this as is, without DomainException, so callers
                        // receive this message code directly.
                        throw new Exception("EXISTE_SOLICITUD_CON_MISMA_FECHA");
                    }
                }
            }
            catch(Exception ex)
            {
                throw ex;
            }
            

            try
            {
                int supervisorId = 0;
                int companyInternalId = 0;
                using (var repo = new EmpleadoRepo())
                {
                    // The employee is matched on both company number and employee code. A null
                    // supervisor or internal company then becomes 0.
                    var user = repo.GetFisrtDefault(x => x.Numero_Compania == request.CompanyId && x.Codigo_Empleado == request.EmployeeId);
                    if (user == null)
                    {
                        throw new Exception("El empleado no existe en la empresa");
                    }
                    supervisorId = user.Supervisor_Codigo.GetValueOrDefault();
                    companyInternalId = user.Compania_Interna.GetValueOrDefault();
                }

                // Every new request needs an approver to store in AprobacionPendiente, so a
                // missing supervisor stops the registration before anything is inserted.
                if (supervisorId <= 0)
                {
                    throw new Exception("El empleado no tiene supervisor asignado");
                }

                Parametros_Generales parametros;
                using (var repo = new ParametroGeneralesRepo())
                {
                    // parametros may be null. Later uses go through ?. and fall back to defaults.
                    parametros = repo.GetFisrtDefault(x => x.Compania_Codigo == companyInternalId);
                }

                using (var repo = new LicenciaRepository())
                {
                    // base_calculo, the two 1900-01-01 times, Disfrute_sueldo and Origen are fixed
                    // literals, not request values, and Fecha_Registro takes the server's clock.
                    string sql = @"INSERT INTO Empleado_Licencias_Web ( Empleado, Motivo, Fecha_Desde, Fecha_Hasta,
                    Observaciones, base_calculo, horadesde, horahasta, Estatus, AprobacionPendiente,
                    Fecha_Reingreso, Fecha_Registro, Disfrute_sueldo, Codigo_tipo_Licencia, Origen) 
                    VALUES ( @employeeId, @motivoId, @dateStart, @dateEnd, @comment, 0, '1900-01-01 08:00:00.000', 
                    '1900-01-01 17:00:00.000', @status, @supervisorId, @dateReturn, GETDATE(), 1, @tipoLicencia, 'APP')";
                    // When EnviarSupervisor is true, or no parameters row was found, the request
                    // starts as Pendiente; otherwise it is inserted directly as Aprobado.
                    var parameters = new List<SqlParameter>
                {
                    new SqlParameter("employeeId", request.EmployeeId),
                    new SqlParameter("motivoId", request.MotivoId),
                    new SqlParameter("dateStart", request.DateStart),
                    new SqlParameter("dateEnd", request.DateEnd),
                    new SqlParameter("comment", request.Comment),
                    new SqlParameter("status", ((parametros?.EnviarSupervisor ?? true) ? (int)StatusSolicitude.Pendiente : (int)StatusSolicitude.Aprobado)),
                    new SqlParameter("supervisorId", supervisorId),
                        new SqlParameter("dateReturn", request.DateReturn),
                        new SqlParameter("tipoLicencia", request.TipoId),
                };
                    // A result of zero or less returns false and skips the attachments and the
                    // notification.
                    bool updateResult = repo.ExecuteSqlQuery(sql, parameters) > 0;

                    if (!updateResult)
                    {
                        return false;
                    }

                    // The insert does not return the new Id, so the newest row with the same
                    // employee, motive, type, supervisor and status is read back, ordered by
                    // Fecha_Registro DESC. The status must be computed exactly as it was for the
                    // insert, or the row will not match.
                    List<LicenciaView> licencia = repo
                        .GetSqlQuery(@"SELECT TOP 1 * from LicenciaView WHERE EmpleadoId = @employeeId 
                               AND Estatus = @status AND MotivoId = @motivoId AND TipoId = @tipo 
                               AND AprobacionPendiente = @supervisorId ORDER BY Fecha_Registro DESC",
                                new List<SqlParameter>
                                {
                                    new SqlParameter("employeeId", request.EmployeeId),
                                    new SqlParameter("motivoId", request.MotivoId),
                                    new SqlParameter("supervisorId", supervisorId),
                                    new SqlParameter("tipo", request.TipoId),
                                    new SqlParameter("status", ((parametros?.EnviarSupervisor ?? true) ? (int)StatusSolicitude.Pendiente : (int)StatusSolicitude.Aprobado)),
                                }).ToList();

                    if (licencia is null)
                    {
                        return updateResult;
                    }

                    // When no row is found the Id stays 0, and Notification returns early for that
                    // value.
                    int solicitudeId = licencia.Count > 0 ? licencia[0].Id : 0;

                    // Attachments are stored only when the image feature is on and the list is
                    // non-empty.
                    if (new FeatureFlag().HasFeatureSolicitudeLicenciaImage() && request.AttachedImages != null && request.AttachedImages.Count > 0)
                    {
                        using (var repoDoc = new SolicitudeLicenciaDocRepo())
                        {
                            foreach (SolicitudeImageAttached item in request.AttachedImages)
                            {
                                // Each image is Base64-decoded into bytes, its name is cut by
                                // FileName.TruncateImageName to 250, and it is inserted as its own
                                // statement.
                                string sqlDoc = @"INSERT INTO Empleado_Licencias_Web_Docs (Codigo_Licencia, Nombre, Fecha, Foto) 
                                VALUES (@solicitudId, @nombre, @fecha, @foto)";
                                var parametersDoc = new List<SqlParameter>
                                {
                                    new SqlParameter("solicitudId", solicitudeId),
                                    new SqlParameter("nombre", FileName.TruncateImageName(item.Nombre, 250)),
                                    new SqlParameter("Foto", Convert.FromBase64String(item.Image)),
                                    new SqlParameter("Fecha", item.Fecha),
                                };
                                repo.ExecuteSqlQuery(sqlDoc, parametersDoc);
                            }
                        }
                    }

                    // Notification logs its own errors, so a failed delivery does not change what
                    // Register returns.
                    await this.Notification(TipoSolicitudEnum.LicenciaSolicitud, request.CompanyId, solicitudeId, supervisorId, parametros);

                    return updateResult;
                }
            }
            catch (Exception ex)
            {
                throw new DomainException(ex);
            }
        }

        /// <summary>
        /// Sets the status, approving user and approval date of one request, then notifies using
        /// the parameters of the updating user's company. Validation happens before the try block,
        /// so those errors are not wrapped.
        /// </summary>
        public async Task<bool> Update(LicenciaUpdateRequest request)
        {
            if (request.Status <= 0)
            {
                throw new Exception("Debe especificar el estatus");
            }


            // Only a rejection requires a non-empty Reason. Other statuses never read it.
            if (request.Status == (int)StatusSolicitude.Rechazado)
            {
                if (request.Reason == null || request.Reason.Equals(""))
                {
                    throw new Exception("Debe especificar la razón de anulación");
                }
            }

            if (request.UserId <= 0)
            {
                throw new Exception("Debe especificar el ID del empleado que está actualizando");
            }

            try
            {
                using (var repo = new LicenciaRepository())
                {
                    List<SqlParameter> parameters = new List<SqlParameter>
                {
                    new SqlParameter("id", request.Id),
                    new SqlParameter("userId", request.UserId),
                    new SqlParameter("status", request.Status),
                };
                    string sql = "";
                    // Both variants stamp Fecha_Aprobacion with today's date. The rejection
                    // variant also stores Razon_Rechazo.
                    if (request.Status == (int)StatusSolicitude.Rechazado)
                    {
                        parameters.Add(new SqlParameter("reason", request.Reason));
                        sql = @"UPDATE Empleado_Licencias_Web
                        SET  Razon_Rechazo = @reason,
                            Usuario_Aprobacion = @userId,
                            Fecha_Aprobacion = CAST(GETDATE() as DATE),       
                            Estatus = @status
                        WHERE Id_Licencia = @id";
                    }
                    else
                    {
                        sql = @"UPDATE Empleado_Licencias_Web
                        SET Usuario_Aprobacion = @userId,
                            Fecha_Aprobacion = CAST(GETDATE() as DATE),       
                            Estatus = @status
                        WHERE Id_Licencia = @id";
                    }

                    // This value is returned only after the notification has been attempted, and
                    // the notification runs whatever this value is.
                    bool updateResult = repo.ExecuteSqlQuery(sql, parameters) > 0;


                    int companyInternalId = 0;
                    using (var empleadoRepo = new EmpleadoRepo())
                    {
                        // The internal company comes from the updating user's record, not from the
                        // employee who filed the request.
                        var user = empleadoRepo.GetFisrtDefault(x => x.Numero_Compania == request.CompanyId && x.Codigo_Empleado == request.UserId);

                        companyInternalId = user.Compania_Interna.GetValueOrDefault();
                    }

                    Parametros_Generales parametros;
                    using (var parametrosRepo = new ParametroGeneralesRepo())
                    {
                        parametros = parametrosRepo.GetFisrtDefault(x => x.Compania_Codigo == companyInternalId);
                    }


                    // Rechazado maps to LicenciaAnulacion and every other status maps to
                    // LicenciaAprobacion. The updating user's ID is passed in the supervisorId
                    // position.
                    await this.Notification(request.Status == (int)StatusSolicitude.Rechazado ? TipoSolicitudEnum.LicenciaAnulacion : TipoSolicitudEnum.LicenciaAprobacion, request.CompanyId, request.Id, request.UserId, parametros);

                    return updateResult;
                }
            }
            catch (Exception ex)
            {
                throw new DomainException(ex);
            }
        }

        /// <summary>
        /// Stops silently, in this order, when notifications are disabled, when the Id is 0, when
        /// parameters are missing or have company code 0, or when the company's notification type
        /// is None. Any exception is logged and swallowed, so callers never fail here.
        /// </summary>
        private async Task Notification(TipoSolicitudEnum tipoSolicitud, int companyId, int solicitudId, int supervisorId, Parametros_Generales parametros)
        {
            try
            {
                if (!new FeatureFlag().HasFeatureSolicitudeNotifcation())
                {
                    return;
                }

                if (solicitudId == 0)
                {
                    return;
                }


                if (parametros is null || parametros.Compania_Codigo == 0)
                {
                    return;
                }

                var config = new ConfiguracionNotificaionHelper(companyId);
                NotificacionTipo tipoNotificacion = config.GetNotificacionTipo();
                if (tipoNotificacion == NotificacionTipo.None)
                {
                    return;
                }
                EmailComposition email = null;
                // If no case below matches, req keeps this default and email stays null.
                var req = default(TorvoNor.Models.NotificationRequest);

                LicenciaView view;
                using (var repo = new LicenciaRepository())
                {
                    // The request is reloaded by Id so that the message builders get its current
                    // details and EmpleadoId.
                    view = repo.GetFisrtDefault(x => x.Id == solicitudId);
                }

                // Both people are loaded with inclirMensajes false and the statusValid and
                // emailValid flags set.
                var empleado = new Empleado().getById(companyId, (int)view.EmpleadoId, inclirMensajes: false, statusValid: true, emailValid: true);
                var supervisor = new Empleado().getById(companyId, supervisorId, inclirMensajes: false, statusValid: true, emailValid: true);

                EmailMessages messages = new EmailMessages(config.GetConfig, parametros);
                // In each case, email is composed only when EnviarEmail is true, while the push
                // request is always built. Only the LicenciaSolicitud push takes the supervisor
                // and the parameters.
                switch (tipoSolicitud)
                {
                    case TipoSolicitudEnum.LicenciaSolicitud:
                        if (parametros.EnviarEmail)
                        {
                            email = messages.LicenciaSolicitud(view, supervisor, empleado);
                        }
                        req = PushMessages.LicenciaSolicitud(companyId, solicitudId, supervisor, empleado, parametros);
                        break;

                    case TipoSolicitudEnum.LicenciaAprobacion:
                        if (parametros.EnviarEmail)
                        {
                            email = messages.LicenciaAprobacion(view, supervisor, empleado);
                        }
                        req = PushMessages.LicenciaAprobacion(companyId, solicitudId, empleado);
                        break;

                    case TipoSolicitudEnum.LicenciaAnulacion:
                        if (parametros.EnviarEmail)
                        {
                            email = messages.LicenciaAnulacion(view, supervisor, empleado);
                        }
                        req = PushMessages.LicenciaAnulacion(companyId, solicitudId, empleado);
                        break;
                }


                // Send receives the configured notification type together with the email, which
                // may be null, and the push request.
                await new SolicitudNotificacion(config.GetConfig).Send(tipoNotificacion, email, req);
            }
            catch (Exception ex)
            {
                // Errors are recorded with their message and not rethrown.
                Log.Create(ex, ex.Message);
            }
        }

        /// <summary>
        /// Copies every LicenciaView field under the same name, except TipoDescripcion, which
        /// becomes TypeDescription. Get uses it for each row it returns.
        /// </summary>
        public SolicitudeLicenciaResponse LicenciaResponseFromView(LicenciaView p)
        {
            return new SolicitudeLicenciaResponse
            {
                Id = p.Id,
                Id_Licencia = p.Id_Licencia,
                MotivoId = p.MotivoId,
                TipoId = p.TipoId,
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
                TypeDescription = p.TipoDescripcion,
                EmpleadoNombre = p.EmpleadoNombre,
                UsuarioAprobacionNombre = p.UsuarioAprobacionNombre,
                AprobacionPendienteNombre = p.AprobacionPendienteNombre
            };
        }
    }
}
