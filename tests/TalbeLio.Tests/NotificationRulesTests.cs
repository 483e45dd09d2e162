/*
 * Checks the recipient rules of request notifications without a database. It covers the JSON that
 * FcmPayload.Builder makes for topic and token messages, the ids that the internal PushMessages
 * class puts in push requests, and the addresses, subject and errors of EmailMessages. Applicant
 * 7, supervisor 8 and one notification configuration are shared by all tests. Parametros differs
 * only in whether the supervisor approves permits.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using TalbeLio.Domain.Entity;
using TalbeLio.Repository.use_case.Notification;
using TalbeLio.Repository.use_case.solicitudes.notificaciones;
using TorvoNor.Models;
using Xunit;

namespace TalbeLio.Tests
{
    /// <summary>
    /// Who a request's push and e-mail go to, and the FCM message they become; no database.
    /// </summary>
    public class NotificationRulesTests
    {
        /// <summary>
        /// The mail subject uses Nombre and Codigo_Empleado, as in "Ana (7)".
        /// </summary>
        private readonly Employee solicitante = new Employee { Codigo_Empleado = 7, Nombre = "Ana", Empleado_Nombre = "7 - Ana", Email = "e7@example.com" };
        private readonly Employee supervisor = new Employee { Codigo_Empleado = 8, Nombre = "Luis", Empleado_Nombre = "8 - Luis", Email = "e8@example.com" };
        private readonly Configuracion_Notificaciones config = new Configuracion_Notificaciones { Compania_Id = 1, Email_Origen = "app@example.com", Email_RRHH = "rrhh@example.com" };

        /// <summary>
        /// Every send flag is on. EmailRRHH is the permit address and EmailRRHH_SV the address for
        /// various requests.
        /// </summary>
        private static Parametros_Generales Parametros(bool supervisorAprueba)
        {
            return new Parametros_Generales { Compania_Codigo = 1, EnviarEmail = true, EnviarRemitente = true, EnviarSupervisor = true, EnviarRRHH = true,
                Supervisor_Aprueba_Permisos = supervisorAprueba, EmailRRHH = "rrhh@example.com", EmailRRHH_SV = "varias@example.com" };
        }

        /// <summary>
        /// PushMessages is internal to the repository assembly.
        /// </summary>
        private static List<long> PushIds(string message, params object[] args)
        {
            // Looks the class up by full name and invokes its static method by name with null as
            // the target. The arguments must match the method's parameter list in count and type.
            var type = typeof(EmailMessages).Assembly.GetType("TalbeLio.Repository.use_case.solicitudes.notificaciones.PushMessages");
            return ((NotificationRequest)type.GetMethod(message).Invoke(null, args)).ids;
        }

        [Fact]
        public void PayloadGoesToTheCompanyTopicForTipo1AndToTheFirstTokenOtherwise()
        {
            // Two tokens, so the test can show that a device message uses only the first.
            var tokens = new List<string> { "token-a", "token-b" };
            // Tipo 1 builds a topic from IdCompania and IdCompaniaInterna: 5 and 2 give
            // fcm_topic_5-2.
            var topic = JObject.Parse(FcmPayload.Builder(new NotificationRequest { IdCompania = 5, IdCompaniaInterna = 2, Tipo = 1, Titulo = "Aviso" }, tokens))["message"];
            var device = JObject.Parse(FcmPayload.Builder(new NotificationRequest { IdCompania = 5, Tipo = 3, Titulo = "Aviso" }, tokens))["message"];

            // Topic and token are joined so that an absent field adds nothing. The string shows a
            // topic, no token, the title, and notifyType equal to Tipo.
            Assert.Equal("fcm_topic_5-2:Aviso:1", $"{topic["topic"]}{topic["token"]}:{topic["notification"]["title"]}:{topic["data"]["notifyType"]}");
            // The device message carries token-a, no topic, and notifyType 3.
            Assert.Equal("token-a:3", $"{device["token"]}{device["topic"]}:{device["data"]["notifyType"]}");
        }

        [Fact]
        public void PermitRequestPushGoesToTheSupervisorOnlyWhenHeApproves()
        {
            // The arguments are company 1, request 10, supervisor, applicant and parameters. The
            // supervisor's id is added only when Supervisor_Aprueba_Permisos is true.
            Assert.Equal(new long[] { 7, 8 }, PushIds("PermisosSolicitud", 1, 10, supervisor, solicitante, Parametros(true)));
            Assert.Equal(new long[] { 7 }, PushIds("PermisosSolicitud", 1, 10, supervisor, solicitante, Parametros(false)));
        }

        [Fact]
        public void DecisionsPushTheApplicantAndVacationRequestsTheSupervisor()
        {
            // A decision is pushed only to the applicant.
            Assert.Equal(new long[] { 7 }, PushIds("PermisosAprobacion", 1, 10, solicitante));
            // A vacation request is pushed only to the supervisor.
            Assert.Equal(new long[] { 8 }, PushIds("VacacionesSolicitud", 1, 10, supervisor, solicitante));
        }

        [Fact]
        public void PermitRequestMailGoesToTheSupervisorOrToHumanResources()
        {
            var permiso = new PermisosView { id = 10 };
            var toSupervisor = new EmailMessages(config, Parametros(true)).PermisosSolicitud(permiso, supervisor, solicitante);
            // When the supervisor does not approve permits, HR's address takes the supervisor's
            // place.
            var toRrhh = new EmailMessages(config, Parametros(false)).PermisosSolicitud(permiso, supervisor, solicitante);

            // The subject carries the permit id 10 and the applicant's Nombre with code.
            Assert.Equal("app@example.com:Solicitud de Permiso 10: Ana (7)", $"{toSupervisor.EmailFrom}:{toSupervisor.Subject}");
            Assert.Equal(new[] { "e7@example.com", "e8@example.com" }, toSupervisor.EmailsTo);
            Assert.Equal(new[] { "e7@example.com", "rrhh@example.com" }, toRrhh.EmailsTo);
        }

        [Fact]
        public void ApprovalMailGoesToHumanResourcesAndVariousRequestsToTheirOwnAddress()
        {
            var aprobacion = new EmailMessages(config, Parametros(true)).PermisosAprobacion(new PermisosView { id = 10 }, supervisor, solicitante);
            var varias = new EmailMessages(config, Parametros(true)).VariosSolicitud(new SolicitudesResponse { Id_Solicitud = 4 }, supervisor, solicitante, "Empresa", false);

            // An approval goes to HR first, then to the applicant.
            Assert.Equal(new[] { "rrhh@example.com", "e7@example.com" }, aprobacion.EmailsTo);
            // Various requests use EmailRRHH_SV rather than EmailRRHH.
            Assert.Equal(new[] { "e7@example.com", "varias@example.com" }, varias.EmailsTo);
        }

        [Fact]
        public void MailIsRefusedWithoutTheAddressesItNeeds()
        {
            var sinEmail = new Employee { Codigo_Empleado = 8, Empleado_Nombre = "8 - Luis" };
            var messages = new EmailMessages(config, Parametros(true));

            // The same employee without e-mail fails as supervisor here and as applicant on the
            // next line. Each message names the role and the code 8.
            Assert.Equal("El supervisor: 8 no tiene email asignado", Assert.Throws<Exception>(() => messages.PermisosSolicitud(new PermisosView(), sinEmail, solicitante)).Message);
            Assert.Equal("El empleado: 8 no tiene email asignado", Assert.Throws<Exception>(() => messages.PermisosAnulacion(new PermisosView(), supervisor, sinEmail)).Message);
            // The constructor itself refuses a configuration without Email_Origen.
            Assert.Equal("Debe especificar el Email Origen", Assert.Throws<Exception>(() => new EmailMessages(new Configuracion_Notificaciones(), Parametros(true))).Message);
        }
    }
}
