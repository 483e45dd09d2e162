/*
 * Checks that request notifications actually leave the process. SmtpSink records each SMTP session
 * it receives, and FcmStub runs a Python server that appends every message it accepts as one JSON
 * line to a temp file. The FcmStub fixture is shared by the whole class. Each test instance gets
 * its own SmtpSink, empties the FCM output file, clears the database and seeds employee 7 under
 * supervisor 8, with a session and an FCM token for each. Some tests call SolicitudNotificacion or
 * FcmHelper directly, others go through the HTTP API, and then they count or inspect what the two
 * listeners captured.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using TalbeLio.Domain.Entity;
using TalbeLio.Repository.use_case.Notification.FCM;
using TalbeLio.Repository.use_case.Solicitudes;
using TalbeLio.Utility.Email;
using TorvoNor.Models;
using Xunit;

namespace TalbeLio.Tests
{
    /// <summary>
    /// Request notifications reaching an SMTP listener and the FCM stand-in: the channels of each
    /// NotificacionTipo, and a permit request end to end.
    /// </summary>
    public class NotificationDeliveryTests : IClassFixture<NotificationDeliveryTests.FcmStub>, IDisposable
    {
        /// <summary>
        /// Shared through IClassFixture, so its process and output file outlive each test. Only the
        /// file's contents are reset per test.
        /// </summary>
        private readonly FcmStub fcm;
        /// <summary>
        /// A new listener per test on a port the OS picks, so Mails starts empty.
        /// </summary>
        private readonly SmtpSink smtp = new SmtpSink();

        public NotificationDeliveryTests(FcmStub fcm)
        {
            this.fcm = fcm;
            // Truncating the shared file makes Messages count only this test's pushes.
            File.WriteAllText(fcm.Out, "");
            TestDb.Clear();
            Seed.Employee(8, "001-8", email: "e8@example.com");
            Seed.Employee(7, "001-7", supervisor: 8, email: "e7@example.com");
            Seed.Parametros();
            Seed.Flag(15, true);
            // Points the company's SMTP settings at the sink's loopback port, so mail sent by the
            // API lands in SmtpSink. smtp_password_encrypt 0 stores the password as given.
            TestDb.Exec(@"INSERT INTO configuracion_notificaciones (compania_id, notificacion_tipo, email_origen, email_rrhh, email_provider,
                          smtp_host, smtp_port, smtp_password, smtp_password_encrypt) VALUES (@p0, 3, 'app@example.com', 'rrhh@example.com', 'SMTP', '127.0.0.1', @p1, 'x', 0)",
                Seed.Company, smtp.Port);
            // Each employee gets a session and a token tied by the same device id. The token
            // values token-7 and token-8 are what the push asserts compare.
            foreach (var code in new[] { 7, 8 })
            {
                TestDb.Exec("INSERT INTO empleado_session (companyid, empleadoid, deviceuid, date) VALUES (@p0, @p1, @p2, now())", Seed.Company, code, "device-" + code);
                // The code is cast to long to match the column's type, while the session insert
                // above passes it as int.
                TestDb.Exec("INSERT INTO fcm_token (idcompania, idempleado, token, deviceuid, timestamp) VALUES (@p0, @p1, @p2, @p3, now())", Seed.Company, (long)code, "token-" + code, "device-" + code);
            }
        }

        /// <summary>
        /// Each row gives the tipo, the expected result of Send, and how many mails and pushes
        /// should arrive. None sends nothing and reports false.
        /// </summary>
        [Theory]
        [InlineData(NotificacionTipo.None, false, 0, 0)]
        [InlineData(NotificacionTipo.Email, true, 1, 0)]
        [InlineData(NotificacionTipo.Push, true, 0, 1)]
        [InlineData(NotificacionTipo.EmailAndPush, true, 1, 1)]
        public async Task SendUsesTheChannelsOfItsTipo(NotificacionTipo tipo, bool sent, int mails, int pushes)
        {
            // The configuration is built in memory, not read from the database, and it points at
            // the same sink port.
            var config = new Configuracion_Notificaciones { Compania_Id = Seed.Company, Email_Provider = "SMTP", SMTP_Host = "127.0.0.1", SMTP_Port = smtp.Port, SMTP_Password = "x" };
            var mail = new EmailComposition { EmailFrom = "app@example.com", EmailsTo = new List<string> { "e8@example.com" }, Subject = "Solicitud", Body = new StringBuilder("Texto") };
            // Tipo 3 is addressed to device tokens, so employee 8 should get one push on token-8.
            var push = new NotificationRequest { IdCompania = Seed.Company, ids = new List<long> { 8 }, Titulo = "Solicitud", Descripcion = "Texto", Tipo = 3 };

            Assert.Equal(sent, await new SolicitudNotificacion(config).Send(tipo, mail, push));
            Assert.Equal(mails, smtp.Mails.Count);
            // Counts the lines the FCM server wrote, one per accepted message.
            Assert.Equal(pushes, fcm.Messages().Count);
        }

        [Fact]
        public async Task TopicMessageGoesOnceWhateverTheIds()
        {
            // Tipo 1 goes to a topic, so listing two ids must still yield a single message.
            var push = new NotificationRequest { IdCompania = Seed.Company, ids = new List<long> { 7, 8 }, Titulo = "Aviso", Descripcion = "Texto", Tipo = 1 };

            Assert.True(await FcmHelper.Send(push));
            // The topic joins the company and the internal company. With the internal company left
            // unset this gives 1-0.
            Assert.Equal("fcm_topic_1-0", (string)fcm.Messages().Single()["message"]["topic"]);
        }

        [Fact]
        public void PermitRequestMailsAndPushesApplicantAndSupervisor()
        {
            using (var api = new Api())
            {
                // The device id matches the session seeded for employee 7.
                api.SignIn(Seed.Company, "001-7", "secret", "device-7");
                api.Json(HttpMethod.Post, "api/permisos", new { companyId = Seed.Company, employeeId = 7, motivoId = 3, dateStart = DateTime.Today.AddDays(3), dateEnd = DateTime.Today.AddDays(4), dateReturn = DateTime.Today.AddDays(5), comment = "Cita" });
            }
            // Polls every 100 ms for up to ten seconds until one mail and two pushes have arrived.
            // If they never arrive, the loop ends and the asserts below report what was captured.
            for (var until = DateTime.Now.AddSeconds(10); DateTime.Now < until && (smtp.Mails.Count < 1 || fcm.Messages().Count < 2);)
            {
                Thread.Sleep(100);
            }

            // From and recipients come from MAIL FROM and RCPT TO. The applicant is listed first,
            // then the supervisor.
            Assert.Equal("app@example.com:e7@example.com,e8@example.com", $"{smtp.Mails[0].From}:{string.Join(",", smtp.Mails[0].To)}");
            Assert.Contains("Subject: Solicitud de Permiso 1: Empleado 7 (7)", smtp.Mails[0].Data);
            // Pushes arrive in order: the applicant first, then the supervisor.
            Assert.Equal("token-7,token-8", string.Join(",", fcm.Messages().Select(m => (string)m["message"]["token"])));
        }

        [Fact]
        public void LeaveRequestNamesTheApplicantAndPushesBoth()
        {
            using (var api = new Api())
            {
                api.SignIn(Seed.Company, "001-7", "secret", "device-7");
                api.Json(HttpMethod.Post, "api/licencia", new { CompanyId = Seed.Company, EmployeeId = 7, MotivoId = 4, TipoId = 2, DateStart = DateTime.Today.AddDays(3), DateEnd = DateTime.Today.AddDays(10), DateReturn = DateTime.Today.AddDays(11), Comment = "Reposo" });
            }

            // Unlike the permit test, this reads the captures right after the call without
            // polling.
            Assert.Contains("Subject: Solicitud de Licencia 1: Empleado 7 (7)", smtp.Mails.Single().Data);
            Assert.Equal("token-7,token-8", string.Join(",", fcm.Messages().Select(m => (string)m["message"]["token"])));
        }

        [Fact]
        public void OtherRequestPushesTheSupervisor()
        {
            // This request type has its approval flow turned on.
            TestDb.Exec("INSERT INTO tipo_solicitud_varias (codigo, descripcion, flujo_aprobacion) VALUES (1, 'Carta de trabajo', true)");
            // Gives employee 7 a pay stub row that carries a company name.
            TestDb.Exec("INSERT INTO volante_pago (idcompania, nombrecompania, codigo_empleado, fechanomina, anonomina, mesnomina) VALUES (@p0, 'Acme', 7, now(), 2024, 1)", Seed.Company);
            using (var api = new Api())
            {
                api.SignIn(Seed.Company, "001-7", "secret", "device-7");
                api.Json(HttpMethod.Post, "api/solicitudes", new { empleadoId = 7, tipoSolicitud = 1, comentario = "Para el banco", companyId = Seed.Company });
            }

            // The mail reaches both employees, but the push goes only to the supervisor.
            Assert.Equal("e7@example.com,e8@example.com", string.Join(",", smtp.Mails.Single().To));
            Assert.Equal("token-8", (string)fcm.Messages().Single()["message"]["token"]);
        }

        [Fact]
        public void FailedNotificationIsLoggedAndThePermitStands()
        {
            // With no origin address, building the e-mail throws "Debe especificar el Email
            // Origen".
            TestDb.Exec("UPDATE configuracion_notificaciones SET email_origen = NULL");
            using (var api = new Api())
            {
                api.SignIn(Seed.Company, "001-7", "secret", "device-7");
                // The permit request still answers true although its notification failed.
                Assert.True((bool)api.Json(HttpMethod.Post, "api/permisos", new { companyId = Seed.Company, employeeId = 7, motivoId = 3, dateStart = DateTime.Today.AddDays(3), dateEnd = DateTime.Today.AddDays(4), dateReturn = DateTime.Today.AddDays(5), comment = "Cita" }));
            }

            // The permit row was saved and the notification error was written to the logs table.
            Assert.Equal(1L, TestDb.Scalar("SELECT count(*) FROM empleado_permisos_web"));
            Assert.Equal("Debe especificar el Email Origen", TestDb.Scalar("SELECT mensaje FROM logs"));
        }

        public void Dispose()
        {
            // Stops this test's listener so its port is released.
            smtp.Dispose();
        }

        /// <summary>
        /// One message as the SMTP listener took it.
        /// </summary>
        public class Mail
        {
            /// <summary>
            /// The MAIL FROM address without angle brackets.
            /// </summary>
            public string From;
            /// <summary>
            /// One entry per RCPT TO, in the order received.
            /// </summary>
            public List<string> To = new List<string>();
            /// <summary>
            /// The message lines up to the lone dot, each followed by a line break.
            /// </summary>
            public string Data;
        }

        /// <summary>
        /// Stands in for a mail server: an SMTP listener on a free loopback port that accepts
        /// every command and keeps MAIL FROM, RCPT TO and DATA of each message.
        /// </summary>
        public class SmtpSink : IDisposable
        {
            /// <summary>
            /// Port 0 lets the OS choose a free port. Port reads the chosen one once Start has run.
            /// </summary>
            private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            public readonly List<Mail> Mails = new List<Mail>();
            public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

            public SmtpSink()
            {
                listener.Start();
                // Serve runs in the background and is never awaited. Its accept loop runs until
                // the listener is stopped.
                Task.Run(Serve);
            }

            private async Task Serve()
            {
                while (true)
                {
                    // Serves one connection at a time. The next client is accepted only after this
                    // one sends QUIT or closes.
                    using (var client = await listener.AcceptTcpClientAsync())
                    using (var reader = new StreamReader(client.GetStream()))
                    using (var writer = new StreamWriter(client.GetStream()) { AutoFlush = true, NewLine = "\r\n" })
                    {
                        // A session can carry several messages, so a fresh Mail is started after
                        // each DATA.
                        var mail = new Mail();
                        writer.WriteLine("220 sink");
                        // Every command, including EHLO and AUTH, gets 250 OK below, so any client
                        // sequence is accepted.
                        for (string line; (line = reader.ReadLine()) != null && !line.StartsWith("QUIT");)
                        {
                            if (line.StartsWith("MAIL FROM:")) mail.From = line.Substring(10).Trim('<', '>', ' ');
                            // Skips the 8 characters of "RCPT TO:".
                            if (line.StartsWith("RCPT TO:")) mail.To.Add(line.Substring(8).Trim('<', '>', ' '));
                            if (line == "DATA")
                            {
                                writer.WriteLine("354 go on");
                                var data = new StringBuilder();
                                // Reads until a line that is exactly a dot, which is how SMTP ends
                                // the body.
                                for (string text; (text = reader.ReadLine()) != ".";) data.AppendLine(text);
                                mail.Data = data.ToString();
                                // Locked because test threads read Mails while this task adds to
                                // it.
                                lock (Mails) Mails.Add(mail);
                                mail = new Mail();
                            }
                            // After DATA this reply confirms the message. Otherwise it answers the
                            // command.
                            writer.WriteLine("250 OK");
                        }
                        writer.WriteLine("221 bye");
                    }
                }
            }

            public void Dispose()
            {
                listener.Stop();
            }
        }

        /// <summary>
        /// Runs stubs/fcm/fcm_stub.py on the port of the FcmEndpoint setting and gives FcmAuth a
        /// service account (appSettings file local.config) whose token_uri is that stand-in.
        /// </summary>
        public class FcmStub : IDisposable
        {
            /// <summary>
            /// The Python server is given this path with --out, and Messages reads it back.
            /// </summary>
            public readonly string Out = Path.GetTempFileName();
            /// <summary>
            /// The appSettings file written at construction and deleted in Dispose.
            /// </summary>
            private readonly string local = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "local.config");
            private readonly Process process;

            public FcmStub()
            {
                // Climbs five directories from the test output directory to reach stubs/fcm, so it
                // depends on how deep the build output sits.
                string stubs = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../stubs/fcm"));
                // The server listens on the port of the FcmEndpoint URL, so the code under test
                // reaches it without extra settings.
                int port = new Uri(ConfigurationManager.AppSettings["FcmEndpoint"]).Port;
                string account;
                using (var sh = Process.Start(new ProcessStartInfo("sh", $"{stubs}/service-account.sh {port}") { UseShellExecute = false, RedirectStandardOutput = true }))
                {
                    // The script's trimmed standard output is the service account value used in
                    // both places below.
                    account = sh.StandardOutput.ReadToEnd().Trim();
                }
                // Writes the FirebaseServiceAccount key into local.config.
                File.WriteAllText(local, $"<appSettings><add key=\"FirebaseServiceAccount\" value=\"{account}\" /></appSettings>");
                // Mono's RefreshSection reloads nothing: the client configuration's cached copy is dropped instead.
                var system = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
                // Nulls the private cached configuration so the next AppSettings read loads
                // local.config again. This must happen before any code reads
                // FirebaseServiceAccount. If the private field is missing, GetField returns null
                // and construction fails.
                system.GetType().GetField("cfg", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(system, null);

                // Both output streams are redirected and drained asynchronously below, so the
                // child never blocks on a full pipe.
                var info = new ProcessStartInfo("python3", $"{stubs}/fcm_stub.py {port} --out {Out}") { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
                // The server gets the same service account that local.config gives FcmAuth.
                info.EnvironmentVariables["FIREBASE_SERVICE_ACCOUNT"] = account;
                process = Process.Start(info);
                process.BeginOutputReadLine();
                process.BeginErrorReadLine();
                // Tries to connect every 100 ms. After ten seconds the exception filter no longer
                // matches, so the SocketException escapes and the fixture fails.
                for (var until = DateTime.Now.AddSeconds(10); ; Thread.Sleep(100))
                {
                    try
                    {
                        new TcpClient("127.0.0.1", port).Close();
                        break;
                    }
                    catch (SocketException) when (DateTime.Now < until)
                    {
                    }
                }
            }

            /// <summary>
            /// The messages the stand-in has accepted, in order.
            /// </summary>
            public List<JObject> Messages()
            {
                // Each line is one JSON object, read in file order. An empty file gives an empty
                // list.
                return File.ReadAllLines(Out).Select(JObject.Parse).ToList();
            }

            public void Dispose()
            {
                // Stops the Python server, then removes its output file and local.config.
                process.Kill();
                File.Delete(Out);
                File.Delete(local);
            }
        }
    }
}
