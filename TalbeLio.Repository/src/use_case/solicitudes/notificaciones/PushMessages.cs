/*
 * Builds NotificationRequest objects for push notifications about permit, vacation, licence and
 * miscellaneous requests. Each request carries the given company id and Tipo 3 and is addressed by
 * Codigo_Empleado codes, not by email. Submission builders target the supervisor, and for permits
 * and licences also the requester and extra targets chosen by flags. Approval and annulment
 * builders target only the requester. The methods are static, keep no state besides the constant,
 * and only build the request, without sending it.
 */
using System.Collections.Generic;
using TorvoNor.Models;
using TalbeLio.Domain.Entity;

namespace TalbeLio.Repository.use_case.solicitudes.notificaciones
{
    /// <summary>
    /// Has no access modifier, so it is internal to its assembly; callers use the static builders
    /// without creating an instance.
    /// </summary>
    class PushMessages
    {
        /// <summary>
        /// Every one of the ten builders sets Tipo from this value.
        /// </summary>
        static readonly int TipoNotificacion = 3;
        /// <summary>
        /// Compania_Codigo 0 adds the supervisor whatever the send flags say. E.g. Compania_Codigo
        /// 5, EnviarRemitente true and Supervisor_Aprueba_Permisos false give only the requester's
        /// code. With a nonzero Compania_Codigo and no flag set, ids is empty. Description example:
        /// id 42 and name N give "42 - Registrada por: N".
        /// </summary>
        public static NotificationRequest PermisosSolicitud(int companyId, int solicitudId, Employee supervisor, Employee empleado, Parametros_Generales parametros)
        {
            var ids = new List<long>();

            if (parametros.Compania_Codigo == 0) ids.Add(supervisor.Codigo_Empleado);
            if (parametros.EnviarRemitente) ids.Add(empleado.Codigo_Empleado);
            // If the first check already added the supervisor, this adds the same code a second
            // time, so ids can hold duplicates.
            if (parametros.Supervisor_Aprueba_Permisos && parametros.EnviarSupervisor) ids.Add(supervisor.Codigo_Empleado);

            return new NotificationRequest()
            {
                IdCompania = companyId,
                ids = ids,
                Titulo = "Solicitud de Permiso",
                Descripcion = string.Format("{0} - Registrada por: {1}", solicitudId, empleado.Empleado_Nombre),
                Tipo = TipoNotificacion
            };
        }

        /// <summary>
        /// Goes only to the requester; the text carries just the id, e.g. "42 - Ha sido Aprobada
        /// por su Supervisor".
        /// </summary>
        public static NotificationRequest PermisosAprobacion(int companyId, int solicitudId, Employee empleado)
        {
            return new NotificationRequest()
            {
                IdCompania = companyId,
                ids = new List<long>() { empleado.Codigo_Empleado },
                Titulo = "Solicitud de Permiso",
                Descripcion = string.Format("{0} - Ha sido Aprobada por su Supervisor", solicitudId),
                Tipo = TipoNotificacion
            };
        }

        /// <summary>
        /// Goes only to the requester, e.g. "42 - Ha sido Anulada por su Supervisor".
        /// </summary>
        public static NotificationRequest PermisosAnulacion(int companyId, int solicitudId, Employee empleado)
        {
            return new NotificationRequest()
            {
                IdCompania = companyId,
                ids = new List<long>() { empleado.Codigo_Empleado },
                Titulo = "Solicitud de Permiso",
                Descripcion = string.Format("{0} - Ha sido Anulada por su Supervisor", solicitudId),
                Tipo = TipoNotificacion
            };
        }

        /// <summary>
        /// No parameters are consulted here: the supervisor is the only target and the requester
        /// gets no push.
        /// </summary>
        public static NotificationRequest VacacionesSolicitud(int companyId, int solicitudId, Employee supervisor, Employee empleado)
        {
            return new NotificationRequest()
            {
                IdCompania = companyId,
                ids = new List<long>() { supervisor.Codigo_Empleado },
                Titulo = "Solicitud de Vacaciones",
                Descripcion = string.Format("{0} - Registrada por: {1}", solicitudId, empleado.Empleado_Nombre),
                Tipo = TipoNotificacion
            };
        }

        /// <summary>
        /// Only the requester is notified; supervisor and parameters are not used.
        /// </summary>
        public static NotificationRequest VacacionesAprobacion(int companyId, int solicitudId, Employee empleado)
        {
            return new NotificationRequest()
            {
                IdCompania = companyId,
                ids = new List<long>() { empleado.Codigo_Empleado },
                Titulo = "Solicitud de Vacaciones",
                Descripcion = string.Format("{0} - Ha sido Aprobada por su Supervisor", solicitudId),
                Tipo = TipoNotificacion
            };
        }
        /// <summary>
        /// Same target and title as the approval, but with the annulment text.
        /// </summary>
        public static NotificationRequest VacacionesAnulacion(int companyId, int solicitudId, Employee empleado)
        {
            return new NotificationRequest()
            {
                IdCompania = companyId,
                ids = new List<long>() { empleado.Codigo_Empleado },
                Titulo = "Solicitud de Vacaciones",
                Descripcion = string.Format("{0} - Ha sido Anulada por su Supervisor", solicitudId),
                Tipo = TipoNotificacion
            };
        }

        /// <summary>
        /// Always targets the supervisor, whatever choice the email builder makes through isFlujo
        /// between the supervisor and EmailRRHH_SV.
        /// </summary>
        public static NotificationRequest VariosSolicitud(int companyId, int solicitudId, Employee supervisor, Employee empleado)
        {
            return new NotificationRequest()
            {
                IdCompania = companyId,
                ids = new List<long>() { supervisor.Codigo_Empleado },
                Titulo = "Solicitudes Varias",
                Descripcion = string.Format("{0} - Registrada por: {1}", solicitudId, empleado.Empleado_Nombre),
                Tipo = TipoNotificacion
            };
        }

        /// <summary>
        /// Same rules as PermisosSolicitud, keyed on Supervisor_Aprueba_Licencias; e.g.
        /// Compania_Codigo 0 with every flag false still yields the supervisor's code alone.
        /// </summary>
        public static NotificationRequest LicenciaSolicitud(int companyId, int solicitudId, Employee supervisor, Employee empleado, Parametros_Generales parametros)
        {
            var ids = new List<long>();

            // Compania_Codigo 0 forces the supervisor in, and the last check may add the same code
            // again.
            if (parametros.Compania_Codigo == 0) ids.Add(supervisor.Codigo_Empleado);
            if (parametros.EnviarRemitente) ids.Add(empleado.Codigo_Empleado);
            if (parametros.Supervisor_Aprueba_Licencias && parametros.EnviarSupervisor) ids.Add(supervisor.Codigo_Empleado);

            return new NotificationRequest()
            {
                IdCompania = companyId,
                ids = ids,
                Titulo = "Solicitud de Licencia",
                Descripcion = string.Format("{0} - Registrada por: {1}", solicitudId, empleado.Empleado_Nombre),
                Tipo = TipoNotificacion
            };
        }

        /// <summary>
        /// Only the requester is targeted, with the approval text for the licence id.
        /// </summary>
        public static NotificationRequest LicenciaAprobacion(int companyId, int solicitudId, Employee empleado)
        {
            return new NotificationRequest()
            {
                IdCompania = companyId,
                ids = new List<long>() { empleado.Codigo_Empleado },
                Titulo = "Solicitud de Licencia",
                Descripcion = string.Format("{0} - Ha sido Aprobada por su Supervisor", solicitudId),
                Tipo = TipoNotificacion
            };
        }
        /// <summary>
        /// Only the requester is targeted, with the annulment text for the licence id.
        /// </summary>
        public static NotificationRequest LicenciaAnulacion(int companyId, int solicitudId, Employee empleado)
        {
            return new NotificationRequest()
            {
                IdCompania = companyId,
                ids = new List<long>() { empleado.Codigo_Empleado },
                Titulo = "Solicitud de Licencia",
                Descripcion = string.Format("{0} - Ha sido Anulada por su Supervisor", solicitudId),
                Tipo = TipoNotificacion
            };
        }
    }
}
