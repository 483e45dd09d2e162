/*
 * Builds plain-text EmailComposition objects for permit, vacation, licence and miscellaneous
 * requests, with one method for each request kind and stage: submission, supervisor approval and
 * supervisor annulment. The constructor stores the notification configuration and general
 * parameters that every builder shares, and it checks the sender address at once, so any instance
 * that exists has a non-blank Email_Origen. Each builder first checks the addresses it needs and
 * throws a plain Exception naming the employee code when one is null or empty. It then writes
 * labelled sections into a StringBuilder, formats a subject from the request id, name and code,
 * and picks recipients from the employees and the parameter flags. Nothing is sent here; the
 * caller gets the composition back.
 */
using System;
using System.Collections.Generic;
using TalbeLio.Domain.Entity;
using TalbeLio.Utility.Email;
using System.Text;

namespace TalbeLio.Repository.use_case.solicitudes.notificaciones
{
    public class EmailMessages
    {
        /// <summary>
        /// Email_Origen from this object becomes EmailFrom of every message, and Email_RRHH is the
        /// value EmailRRHHInvalid checks.
        /// </summary>
        Configuracion_Notificaciones config;
        /// <summary>
        /// Supplies the recipient flags (EnviarRemitente, EnviarSupervisor, EnviarRRHH,
        /// Supervisor_Aprueba_Permisos, Supervisor_Aprueba_Licencias) and the HR addresses
        /// (EmailRRHH, EmailRRHHVacaciones, EmailRRHH_SV) that the builders put into EmailsTo.
        /// </summary>
        Parametros_Generales parametros;

        /// <summary>
        /// Running the sender check here makes a blank origin fail when the instance is created,
        /// not on the first build; a null config throws a NullReferenceException inside that check.
        /// </summary>
        public EmailMessages(Configuracion_Notificaciones config, Parametros_Generales parametros)
        {
            this.config = config;
            this.parametros = parametros;
            // The return value is discarded, because only the exception the check can throw
            // matters.
            EmailOriginIsValid();
        }

        #region "Validaciones"

        /// <summary>
        /// Throws when Email_Origen is null or exactly ""; a value made only of spaces passes. When
        /// it does not throw it returns false.
        /// </summary>
        private bool EmailOriginIsValid()
        {
            if (config.Email_Origen == null || config.Email_Origen.Equals(""))
                throw new Exception("Debe especificar el Email Origen");

            return false;
        }

        /// <summary>
        /// Reads config.Email_RRHH, while the recipient lists use the parametros addresses. It
        /// throws on null or "" and otherwise returns false, so each `if (EmailRRHHInvalid())
        /// return null;` guard either throws or falls through, and no builder returns null by that
        /// path.
        /// </summary>
        private bool EmailRRHHInvalid()
        {
            if (config.Email_RRHH == null || config.Email_RRHH.Equals(""))
                throw new Exception("Debe especificar el Email de RRHH");

            return false;
        }

        #endregion

        #region "Mensajes"

        /// <summary>
        /// Builds the submission notice for a permit. Both the requester and the supervisor must
        /// have an address, even when the flags leave one or both out of EmailsTo. The body lists
        /// id, employee, reason, calculation base (BaseCalculo 0 prints "Días", any other value
        /// "Horas"), start, end and return dates as dd-MM-yyyy, the comment, then a do-not-reply
        /// footer.
        /// </summary>
        public EmailComposition PermisosSolicitud(PermisosView permiso, Employee supervisor, Employee solicitante)
        {
            //Validaciones
            if (solicitante.Email == null || solicitante.Email.Equals(""))
                throw new Exception(string.Format("El empleado: {0} no tiene email asignado", solicitante.Codigo_Empleado));

            // This check runs whatever the flags say, so a supervisor without email blocks the
            // notice even when no mail would go to them.
            if (supervisor.Email == null || supervisor.Email.Equals(""))
                throw new Exception(string.Format("El supervisor: {0} no tiene email asignado", supervisor.Codigo_Empleado));

            // StringBuilder
            StringBuilder body = new StringBuilder()
                .AppendLine("Número Solicitud:")
                .AppendLine(string.Format("{0}", permiso.id))
                .AppendFormat(Environment.NewLine)
                .AppendLine(@"Empleado:")
                .AppendLine(solicitante.Empleado_Nombre)
                .AppendFormat(Environment.NewLine)
                .AppendLine(@"Motivo:")
                .AppendLine(permiso.MotivoDescription)
                .AppendFormat(Environment.NewLine)
                .AppendLine(@"Base del Cálculo:")
                .AppendLine(permiso.BaseCalculo == 0 ? "Días" : "Horas")
                .AppendFormat(Environment.NewLine)
                .AppendLine(@"Fecha Inicio:")
                .AppendLine(string.Format("{0:dd-MM-yyyy}", permiso.Fecha_Desde))
                .AppendFormat(Environment.NewLine)
                .AppendLine(@"Fecha Fin:")
                .AppendLine(string.Format("{0:dd-MM-yyyy}", permiso.Fecha_Hasta))
                .AppendFormat(Environment.NewLine)
                .AppendLine("Fecha Retorno:")
                .AppendLine(string.Format("{0:dd-MM-yyyy}", permiso.Fecha_Retorno))
                .AppendFormat(Environment.NewLine)
                .AppendLine(@"Comentario:")
                .AppendLine(permiso.Observaciones)
                .AppendFormat(Environment.NewLine)
                .AppendFormat(Environment.NewLine)
                .AppendLine(@"Por favor, no responda a este mensaje, el mismo ha sido auto-generado por la APP de SOLRODOR Software");

            // With id 15, Nombre N and code 102 the subject reads "Solicitud de Permiso 15: N
            // (102)".
            string subject = string.Format("Solicitud de Permiso {0}: {1} ({2})", permiso.id.ToString(), solicitante.Nombre, solicitante.Codigo_Empleado);

            var to = new List<string>();

            // The list starts empty and each flag adds at most one address; if no condition holds,
            // EmailsTo stays empty.
            if (parametros.EnviarRemitente) to.Add(solicitante.Email);
            // Supervisor_Aprueba_Permisos selects the approver. When it is true only the
            // supervisor can be added (with EnviarSupervisor), and when it is false only HR can be
            // added (with EnviarRRHH), so both are never added together.
            if (parametros.Supervisor_Aprueba_Permisos && parametros.EnviarSupervisor) to.Add(supervisor.Email);
            // E.g. EnviarRemitente true, Supervisor_Aprueba_Permisos false and EnviarRRHH true
            // give [solicitante.Email, parametros.EmailRRHH]. The HR address itself is not checked
            // for blank here.
            if (!parametros.Supervisor_Aprueba_Permisos && parametros.EnviarRRHH) to.Add(parametros.EmailRRHH);

            // EmailComposition
            EmailComposition emailComposition = new EmailComposition
            {
                EmailFrom = config.Email_Origen,
                Body = body,
                Subject = subject,
                EmailsTo = to,
                IsBodyHtml = false
            };

            return emailComposition;

        }

        /// <summary>
        /// Builds the notice that the supervisor approved a permit, addressed to
        /// parametros.EmailRRHH and the requester. Unlike the submission notice it adds Hora Desde
        /// and Hora Hasta, taken from the same Fecha_Desde and Fecha_Hasta values with "HH:mm tt",
        /// so a 14:30 start prints "14:30" followed by the current culture's AM/PM designator. It
        /// has no footer. The supervisor's address is not checked because the supervisor is not a
        /// recipient.
        /// </summary>
        public EmailComposition PermisosAprobacion(PermisosView permiso, Employee supervisor, Employee solicitante)
        {
            // Validaciones
            if (EmailRRHHInvalid()) return null;

            // Mesanje
            string of = "Aprobación Solicitud de Permiso por Supervisor {0}: {1} ({2})";
            // The subject is built before the requester check, so a failed check discards it.
            var subject = string.Format(of, permiso.id.ToString(), solicitante.Nombre, solicitante.Codigo_Empleado);

            // {0} is filled with the full supervisor.Empleado_Nombre, not the hyphen-split name
            // the annulment builders use.
            string m = "El supervisor {0} ha aprobado la solicitud de permisos la cual espera por su aprobación.";

            // This check comes after the Email_RRHH check, so when both are blank the Email_RRHH
            // error is the one raised.
            if (solicitante.Email == null || solicitante.Email.Equals(""))
                throw new Exception(string.Format("El empleado: {0} no tiene email asignado", solicitante.Codigo_Empleado));

            // StringBuilder
            StringBuilder body = new StringBuilder()
                .AppendFormat(m, supervisor.Empleado_Nombre)
                .AppendFormat(Environment.NewLine)
                .AppendFormat(Environment.NewLine)
                .AppendLine("Número Solicitud:")
                .AppendLine(string.Format("{0}", permiso.id))
                .AppendFormat(Environment.NewLine)
                .AppendLine(@"Empleado(a):")
                .AppendLine(solicitante.Empleado_Nombre)
                .AppendFormat(Environment.NewLine)
                .AppendLine(@"Motivo:")
                .AppendLine(permiso.MotivoDescription)
                .AppendFormat(Environment.NewLine)
                .AppendLine(@"Base del Cálculo:")
                .AppendLine(permiso.BaseCalculo == 0 ? "Días" : "Horas")
                .AppendFormat(Environment.NewLine)
                .AppendLine(@"Fecha Inicio:")
                .AppendLine(string.Format("{0:dd-MM-yyyy}", permiso.Fecha_Desde))
                .AppendFormat(Environment.NewLine)
                .AppendLine(@"Fecha Fin:")
                .AppendLine(string.Format("{0:dd-MM-yyyy}", permiso.Fecha_Hasta))
                .AppendFormat(Environment.NewLine)
                .AppendLine(@"Hora Desde:")
                .AppendLine($"{string.Format("{0:HH:mm tt}", permiso.Fecha_Desde)}")
                .AppendFormat(Environment.NewLine)
                .AppendLine(@"Hora Hasta:")
                .AppendLine($"{string.Format("{0:HH:mm tt}", permiso.Fecha_Hasta)}")
                .AppendFormat(Environment.NewLine)
                .AppendLine("Fecha Retorno:")
                .AppendLine(string.Format("{0:dd-MM-yyyy}", permiso.Fecha_Retorno))
                .AppendFormat(Environment.NewLine)
                .AppendLine(@"Comentario:")
                .AppendLine(permiso.Observaciones);

            // EmailComposition
            EmailComposition emailComposition = new EmailComposition
            {
                EmailFrom = config.Email_Origen,
                Body = body,
                Subject = subject,
                EmailsTo = new List<string> { parametros.EmailRRHH, solicitante.Email },
                IsBodyHtml = false
            };

            return emailComposition;

        }

        /// <summary>
        /// Builds the permit annulment notice, sent only to the requester, with Razon_Rechazo as
        /// the comment. It makes no Email_RRHH check and needs no supervisor address.
        /// </summary>
        public EmailComposition PermisosAnulacion(PermisosView permiso, Employee supervisor, Employee solicitante)
        {
            string of = "Anulación Permisos por Supervisor {0}: {1} ({2})";
            var subject = string.Format(of, permiso.id.ToString(), solicitante.Nombre, solicitante.Codigo_Empleado);

            string m = "El supervisor {0} ha anulado la solicitud de permisos.";

            if (solicitante.Email == null || solicitante.Email.Equals(""))
                throw new Exception(string.Format("El empleado: {0} no tiene email asignado", solicitante.Codigo_Empleado));

            // Splits on every "-", so a null Empleado_Nombre throws a NullReferenceException here,
            // and a name that itself contains a hyphen is cut at it: "102 - A-B" keeps only "A".
            string[] supervisor_empleado_nombre = supervisor.Empleado_Nombre.Split(new[] { "-" }, StringSplitOptions.None);
            // With more than one piece the second is kept, trimmed at the start: "102 - Name"
            // yields "Name". With no hyphen the whole value is used as it is.
            string nombreSupervisor = supervisor_empleado_nombre.Length > 1 ? supervisor_empleado_nombre[1].TrimStart() : supervisor_empleado_nombre[0];

            // StringBuilder
            StringBuilder body = new StringBuilder()
                .AppendFormat(m, nombreSupervisor)
                .AppendFormat(Environment.NewLine)
                .AppendFormat(Environment.NewLine)
                .AppendLine("Número Solicitud:")
                .AppendLine(string.Format("{0}", permiso.id))
                .AppendFormat(Environment.NewLine)
                .AppendLine(@"Empleado:")
                .AppendLine(string.Format("{0}", solicitante.Empleado_Nombre))
                .AppendFormat(Environment.NewLine)
                .AppendLine(@"Comentario:")
                .AppendFormat("{0}", permiso.Razon_Rechazo);

            // EmailComposition
            EmailComposition emailComposition = new EmailComposition
            {
                EmailFrom = config.Email_Origen,
                Body = body,
                Subject = subject,
                EmailsTo = new List<string> { solicitante.Email },
                IsBodyHtml = false
            };

            return emailComposition;

        }

        /// <summary>
        /// Builds the supervisor-approval notice for vacation, sent to
        /// parametros.EmailRRHHVacaciones and the requester. The labels map Fecha Inicio to
        /// Fecha_Inicio, Fecha Fin to Fecha_Retorno and Fecha Retorno to Fecha_Reingreso. Fecha Fin
        /// is written with AppendFormat, with no line break, and the two NewLine appends that
        /// follow end that line and add a blank one, which gives the same layout as the other
        /// sections.
        /// </summary>
        public EmailComposition VacacionesAprobaciones(SolicitudVacacionesView solicitud, Employee supervisor, Employee solicitante)
        {
            //Validaciones
            if (solicitante.Email == null || solicitante.Email.Equals(""))
                throw new Exception(string.Format("El empleado: {0} no tiene email asignado", solicitante.Codigo_Empleado));

            // Unlike PermisosAprobacion, here the requester check runs before the Email_RRHH
            // check.
            if (EmailRRHHInvalid()) return null;

            // This address is not checked; a null or empty value goes into EmailsTo unchanged.
            string EmailRRHHVacaciones = parametros.EmailRRHHVacaciones;

            // Mesanje
            string of = "Aprobación Solicitud de Vacaciones por Supervisor {0}: {1} ({2})";
            // The subject uses IdSolicitud, the same value shown in the body under Número
            // Solicitud.
            var subject = string.Format(of, solicitud.IdSolicitud.ToString(), solicitante.Nombre, solicitante.Codigo_Empleado);

            // Filled below with the full, unsplit supervisor.Empleado_Nombre.
            string m = "El supervisor {0} ha aprobado la solicitud de vacaciones la cual espera por su aprobación.";

            // StringBuilder 
            StringBuilder body = new StringBuilder()
                .AppendFormat(m, supervisor.Empleado_Nombre)
                .AppendFormat(Environment.NewLine)
                .AppendFormat(Environment.NewLine)
                .AppendLine("Número Solicitud:")
                .AppendLine(string.Format("{0}", solicitud.IdSolicitud))
                .AppendFormat(Environment.NewLine)
                .AppendLine(@"Empleado:")
                .AppendLine(solicitante.Empleado_Nombre)
                .AppendFormat(Environment.NewLine)
                .AppendLine(@"Fecha Inicio:")
                .AppendLine(string.Format("{0:dd-MM-yyyy}", solicitud.Fecha_Inicio))
                .AppendFormat(Environment.NewLine)
                .AppendLine(@"Fecha Fin:")
                .AppendFormat("{0}", string.Format("{0:dd-MM-yyyy}", solicitud.Fecha_Retorno))
                .AppendFormat(Environment.NewLine)
                .AppendFormat(Environment.NewLine)
                .AppendLine("Fecha Retorno:")
                .AppendLine(string.Format("{0:dd-MM-yyyy}", solicitud.Fecha_Reingreso))
                .AppendFormat(Environment.NewLine)
                .AppendLine(@"Comentario:")
                .AppendLine(solicitud.ComentarioVacaciones);

            // EmailComposition
            EmailComposition emailComposition = new EmailComposition
            {
                EmailFrom = config.Email_Origen,
                Body = body,
                Subject = subject,
                EmailsTo = new List<string> { EmailRRHHVacaciones, solicitante.Email },
                IsBodyHtml = false
            };

            return emailComposition;

        }

        /// <summary>
        /// Builds the vacation annulment notice, sent only to the requester, with Razon_Rechazo as
        /// the comment. Unlike the permit and licence annulments, it puts the full
        /// supervisor.Empleado_Nombre into the message, without the hyphen split.
        /// </summary>
        public EmailComposition VacacionesAnulacion(SolicitudVacacionesView solicitud, Employee supervisor, Employee solicitante)
        {
            if (solicitante.Email == null || solicitante.Email.Equals(""))
                throw new Exception(string.Format("El empleado: {0} no tiene email asignado", solicitante.Codigo_Empleado));

            // Mesanje
            string of = "Anulación Vacaciones por Supervisor {0}: {1} ({2})";
            var subject = string.Format(of, solicitud.IdSolicitud.ToString(), solicitante.Nombre, solicitante.Codigo_Empleado);

            string m = "El supervisor {0} ha anulado la solicitud de vacaciones.";

            // StringBuilder 
            StringBuilder body = new StringBuilder()
                .AppendFormat(m, supervisor.Empleado_Nombre)
                .AppendFormat(Environment.NewLine)
                .AppendFormat(Environment.NewLine)
                .AppendLine("Número Solicitud:")
                .AppendLine(string.Format("{0}", solicitud.IdSolicitud))
                .AppendFormat(Environment.NewLine)
                .AppendLine(@"Empleado:")
                .AppendLine(string.Format("{0}", solicitante.Empleado_Nombre))
                .AppendFormat(Environment.NewLine)
                .AppendLine(@"Comentario:")
                .AppendFormat("{0}", solicitud.Razon_Rechazo);

            // EmailComposition
            EmailComposition emailComposition = new EmailComposition
            {
                EmailFrom = config.Email_Origen,
                Body = body,
                Subject = subject,
                EmailsTo = new List<string> { solicitante.Email },
                IsBodyHtml = false
            };

            return emailComposition;

        }

        /// <summary>
        /// Builds the notice for a miscellaneous request. Requester, supervisor and
        /// config.Email_RRHH must all be non-blank. The mail goes to the requester plus either the
        /// supervisor (isFlujo true) or parametros.EmailRRHH_SV (isFlujo false). The body adds
        /// type, company, position and department, then closes with an authorise-or-reject line and
        /// a footer.
        /// </summary>
        public EmailComposition VariosSolicitud(SolicitudesResponse solicitud, Employee supervisor, Employee solicitante, string empresaNombre, bool isFlujo)
        {
            // Validaciones
            if (solicitante.Email == null || solicitante.Email.Equals(""))
                throw new Exception(string.Format("El empleado: {0} no tiene email asignado", solicitante.Codigo_Empleado));

            // The supervisor address is required even when isFlujo is false and the supervisor
            // gets no mail.
            if (supervisor.Email == null || supervisor.Email.Equals(""))
                throw new Exception(string.Format("El supervisor: {0} no tiene email asignado", supervisor.Codigo_Empleado));

            // Only throws or falls through; it never returns null here.
            if (EmailRRHHInvalid()) return null;

            // Mesanje
            var gender = solicitante.Sexo == 1 ? "Sr." : "Sra.";
            // Just above, Sexo 1 selects "Sr." and any other value "Sra." for the greeting; the
            // name is split on "-" as in the annulment builders, so a null Empleado_Nombre throws.
            string[] solicitante_empleado_nombre = solicitante.Empleado_Nombre.Split(new[] { "-" }, StringSplitOptions.None);
            // "102 - Name" yields "Name", which fills the opening sentence together with the title
            // and the date.
            string nombreSolicitante = solicitante_empleado_nombre.Length > 1 ? solicitante_empleado_nombre[1].TrimStart() : solicitante_empleado_nombre[0];

            string of = "Solicitudes Varias {0}: {1} ({2})";
            // Id_Solicitud is used both here and in the body.
            var subject = string.Format(of, solicitud.Id_Solicitud.ToString(), solicitante.Nombre, solicitante.Codigo_Empleado);

            // Formats Fecha as two-digit day and month plus four-digit year, joined by hyphens,
            // for the opening sentence.
            var fecha = string.Format("{0:dd-MM-yyyy}", solicitud.Fecha);

            // StringBuilder 
            StringBuilder body = new StringBuilder()
                .AppendFormat("La siguiente solicitud varia ha sido solicitada por el {0} {1} en fecha {2}", gender, nombreSolicitante, fecha)
                .AppendFormat(Environment.NewLine)
                .AppendFormat(Environment.NewLine)
                .AppendLine("Número Solicitud:")
                .AppendLine(string.Format("{0}", solicitud.Id_Solicitud))
                .AppendFormat(Environment.NewLine)
                .AppendLine(@"Tipo de Solicitud:")
                .AppendLine($"{solicitud.Tipo_Solicitud} - {solicitud.Desc_Solicitud}")
                .AppendFormat(Environment.NewLine)
                .AppendLine(@"Compañía:")
                .AppendLine(empresaNombre)
                .AppendFormat(Environment.NewLine)
                .AppendLine(@"Posición:")
                .AppendLine(solicitante.Posicion_Descripcion)
                .AppendFormat(Environment.NewLine)
                .AppendLine(@"Departamento:")
                .AppendLine(solicitante.Departamento)
                .AppendFormat(Environment.NewLine)
                .AppendLine(@"Comentario:")
                .AppendLine(solicitud.Comentario)
                .AppendFormat(Environment.NewLine)
                .AppendFormat(Environment.NewLine)
                .AppendLine(@"La acción a tomar si no lo ha hecho ya, es Autorizarla o Rechazarla.")
                .AppendLine("Por favor, no responda a este mensaje, el mismo ha sido auto-generado por el sistema SOLRODOR");

            // EmailComposition
            EmailComposition emailComposition = new EmailComposition
            {
                EmailFrom = config.Email_Origen,
                Body = body,
                Subject = subject,
                EmailsTo = new List<string> { solicitante.Email, isFlujo ? supervisor.Email : parametros.EmailRRHH_SV },
                IsBodyHtml = false
            };

            return emailComposition;

        }

        /// <summary>
        /// Builds the licence submission notice. It checks addresses like PermisosSolicitud, but
        /// the body has no calculation base or footer and adds Tipo Licencia from TipoDescripcion.
        /// Both employee addresses are required even if the flags leave them out of EmailsTo.
        /// </summary>
        public EmailComposition LicenciaSolicitud(LicenciaView licencia, Employee supervisor, Employee solicitante)
        {
            //Validaciones
            if (solicitante.Email == null || solicitante.Email.Equals(""))
                throw new Exception(string.Format("El empleado: {0} no tiene email asignado", solicitante.Codigo_Empleado));

            if (supervisor.Email == null || supervisor.Email.Equals(""))
                throw new Exception(string.Format("El supervisor: {0} no tiene email asignado", supervisor.Codigo_Empleado));

            // StringBuilder
            StringBuilder body = new StringBuilder()
                .AppendLine("Número Solicitud:")
                .AppendLine(string.Format("{0}", licencia.Id))
                .AppendFormat(Environment.NewLine)
                .AppendLine(@"Empleado:")
                .AppendLine(solicitante.Empleado_Nombre)
                .AppendFormat(Environment.NewLine)
                .AppendLine(@"Fecha Inicio:")
                .AppendLine(string.Format("{0:dd-MM-yyyy}", licencia.Fecha_Desde))
                .AppendFormat(Environment.NewLine)
                .AppendLine(@"Fecha Fin:")
                .AppendLine(string.Format("{0:dd-MM-yyyy}", licencia.Fecha_Hasta))
                .AppendFormat(Environment.NewLine)
                .AppendLine("Fecha Retorno:")
                .AppendLine(string.Format("{0:dd-MM-yyyy}", licencia.Fecha_Retorno))
                .AppendFormat(Environment.NewLine)
                .AppendLine(@"Motivo:")
                .AppendLine(licencia.MotivoDescription)
                .AppendFormat(Environment.NewLine)
                .AppendLine(@"Tipo Licencia:")
                .AppendLine(licencia.TipoDescripcion)
                .AppendFormat(Environment.NewLine)
                .AppendLine(@"Comentario:")
                .AppendLine(licencia.Observaciones);

            // Same layout as the permit subject, e.g. "Solicitud de Licencia 15: N (102)".
            string subject = string.Format("Solicitud de Licencia {0}: {1} ({2})", licencia.Id.ToString(), solicitante.Nombre, solicitante.Codigo_Empleado);

            var to = new List<string>();

            // Same recipient rules as the permit submission, but keyed on
            // Supervisor_Aprueba_Licencias instead of Supervisor_Aprueba_Permisos.
            if (parametros.EnviarRemitente) to.Add(solicitante.Email);
            if (parametros.Supervisor_Aprueba_Licencias && parametros.EnviarSupervisor) to.Add(supervisor.Email);
            // E.g. EnviarRemitente false, Supervisor_Aprueba_Licencias true and EnviarSupervisor
            // false leave EmailsTo empty.
            if (!parametros.Supervisor_Aprueba_Licencias && parametros.EnviarRRHH) to.Add(parametros.EmailRRHH);

            // EmailComposition
            EmailComposition emailComposition = new EmailComposition
            {
                EmailFrom = config.Email_Origen,
                Body = body,
                Subject = subject,
                EmailsTo = to,
                IsBodyHtml = false
            };

            return emailComposition;

        }

        /// <summary>
        /// Builds the supervisor-approval notice for a licence, sent to parametros.EmailRRHH and
        /// the requester. It shows dates, Hora Desde and Hora Hasta ("HH:mm tt") and the return
        /// date. Unlike PermisosAprobacion it has no Motivo or Comentario section and ends with a
        /// trailing newline after Fecha Retorno.
        /// </summary>
        public EmailComposition LicenciaAprobacion(LicenciaView licencia, Employee supervisor, Employee solicitante)
        {
            // Validaciones
            if (EmailRRHHInvalid()) return null;

            // Mesanje
            string of = "Aprobación Solicitud de Licencia por Supervisor {0}: {1} ({2})";
            var subject = string.Format(of, licencia.Id.ToString(), solicitante.Nombre, solicitante.Codigo_Empleado);

            string m = "El supervisor {0} ha aprobado la solicitud de licencia la cual espera por su aprobación.";

            // Checked after the Email_RRHH check, so a blank Email_RRHH is reported first.
            if (solicitante.Email == null || solicitante.Email.Equals(""))
                throw new Exception(string.Format("El empleado: {0} no tiene email asignado", solicitante.Codigo_Empleado));

            // StringBuilder
            StringBuilder body = new StringBuilder()
                .AppendFormat(m, supervisor.Empleado_Nombre)
                .AppendFormat(Environment.NewLine)
                .AppendFormat(Environment.NewLine)
                .AppendLine("Número Solicitud:")
                .AppendLine(string.Format("{0}", licencia.Id))
                .AppendFormat(Environment.NewLine)
                .AppendLine(@"Empleado(a):")
                .AppendLine(solicitante.Empleado_Nombre)
                .AppendFormat(Environment.NewLine)
                .AppendLine(@"Fecha Inicio:")
                .AppendLine(string.Format("{0:dd-MM-yyyy}", licencia.Fecha_Desde))
                .AppendFormat(Environment.NewLine)
                .AppendLine(@"Fecha Fin:")
                .AppendLine(string.Format("{0:dd-MM-yyyy}", licencia.Fecha_Hasta))
                .AppendFormat(Environment.NewLine)
                .AppendLine(@"Hora Desde:")
                .AppendLine($"{string.Format("{0:HH:mm tt}", licencia.Fecha_Desde)}")
                .AppendFormat(Environment.NewLine)
                .AppendLine(@"Hora Hasta:")
                .AppendFormat("{0}", string.Format("{0:HH:mm tt}", licencia.Fecha_Hasta))
                .AppendFormat(Environment.NewLine)
                .AppendFormat(Environment.NewLine)
                .AppendLine("Fecha Retorno:")
                .AppendLine(string.Format("{0:dd-MM-yyyy}", licencia.Fecha_Retorno))
                .AppendFormat(Environment.NewLine);

            // EmailComposition
            EmailComposition emailComposition = new EmailComposition
            {
                EmailFrom = config.Email_Origen,
                Body = body,
                Subject = subject,
                EmailsTo = new List<string> { parametros.EmailRRHH, solicitante.Email },
                IsBodyHtml = false
            };

            return emailComposition;

        }

        /// <summary>
        /// Builds the licence annulment notice, sent only to the requester, with Razon_Rechazo as
        /// the comment; it needs no Email_RRHH and no supervisor address.
        /// </summary>
        public EmailComposition LicenciaAnulacion(LicenciaView licencia, Employee supervisor, Employee solicitante)
        {
            string of = "Anulación Licencia por Supervisor {0}: {1} ({2})";
            var subject = string.Format(of, licencia.Id.ToString(), solicitante.Nombre, solicitante.Codigo_Empleado);

            string m = "El supervisor {0} ha anulado la solicitud de licencia.";

            if (solicitante.Email == null || solicitante.Email.Equals(""))
                throw new Exception(string.Format("El empleado: {0} no tiene email asignado", solicitante.Codigo_Empleado));

            // Throws on a null Empleado_Nombre; "102 - A-B" keeps only "A".
            string[] supervisor_empleado_nombre = supervisor.Empleado_Nombre.Split(new[] { "-" }, StringSplitOptions.None);
            // "102 - Name" gives "Name"; a value with no hyphen is used whole.
            string nombreSupervisor = supervisor_empleado_nombre.Length > 1 ? supervisor_empleado_nombre[1].TrimStart() : supervisor_empleado_nombre[0];

            // StringBuilder
            StringBuilder body = new StringBuilder()
                .AppendFormat(m, nombreSupervisor)
                .AppendFormat(Environment.NewLine)
                .AppendFormat(Environment.NewLine)
                .AppendLine("Número Solicitud:")
                .AppendLine(string.Format("{0}", licencia.Id))
                .AppendFormat(Environment.NewLine)
                .AppendLine(@"Empleado:")
                .AppendLine(string.Format("{0}", solicitante.Empleado_Nombre))
                .AppendFormat(Environment.NewLine)
                .AppendLine(@"Comentario:")
                .AppendFormat("{0}", licencia.Razon_Rechazo);

            // EmailComposition
            EmailComposition emailComposition = new EmailComposition
            {
                EmailFrom = config.Email_Origen,
                Body = body,
                Subject = subject,
                EmailsTo = new List<string> { solicitante.Email },
                IsBodyHtml = false
            };

            return emailComposition;

        }

        #endregion
    }
}
