/*
 * Checks the endpoints about the signed-in employee through the in-memory API: the profile,
 * feature flags, push-token storage and pay stubs. The constructor clears the database, seeds
 * employee 7 and signs in as that employee. The bearer token therefore belongs to employee 7 in
 * the seeded company. The refusal and cross-company checks below rely on that token.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using Xunit;

namespace TalbeLio.Tests
{
    /// <summary>
    /// The signed-in employee's profile, feature flags, push token and pay stubs.
    /// </summary>
    public class EmployeeJobsTests : IDisposable
    {
        private readonly Api api = new Api();

        public EmployeeJobsTests()
        {
            TestDb.Clear();
            Seed.Employee(7, "001-7", "secret");
            api.SignIn(Seed.Company, "001-7", "secret");
        }

        [Fact]
        public void ProfileHasWelcomeMessageAndSalaryOfLatestStub()
        {
            TestDb.Exec("INSERT INTO mia_mensaje_bienvenida_autoservicio (numero_compania, texto) VALUES (@p0, 'Bienvenido')", Seed.Company);
            // There are two stubs. The earlier month has 500 and hides it; the later month has 800
            // and shows it. The profile must report 800, taken from the latest stub.
            TestDb.Exec(@"INSERT INTO volante_pago (idcompania, codigo_empleado, anonomina, mesnomina, salario_periodo, mostrar_salario_periodo)
                          VALUES (@p0, 7, 2024, 1, 500, false), (@p0, 7, 2024, 2, 800, true)", Seed.Company);

            var employee = api.Json(HttpMethod.Post, "api/employee", new { IdEmpresa = Seed.Company, IdEmpleado = 7 });

            Assert.Equal("7 - Empleado 7", (string)employee["Empleado_Nombre"]);
            Assert.Equal("Bienvenido", (string)employee["MensajeTexto"]);
            Assert.Equal(800m, (decimal)employee["Salario_Periodo"]);
            // Asking for employee 8 with employee 7's token is refused with 403.
            Assert.Equal(HttpStatusCode.Forbidden, api.Send(HttpMethod.Post, "api/employee", new { IdEmpresa = Seed.Company, IdEmpleado = 8 }).StatusCode);
        }

        [Fact]
        public void FeatureFlagsAllByIdAndChatOfTokensCompany()
        {
            // Flags 15 and 17 are turned on. The answer for flag 17, the chat, is then expected to
            // come from parametros_generales instead.
            Seed.Flag(15, true);
            Seed.Flag(17, true);
            TestDb.Exec("INSERT INTO parametros_generales (compania_codigo, utilizar_chat_rh, titulo_chat_rh) VALUES (@p0, false, 'Chat RRHH')", Seed.Company);

            var all = api.Json(HttpMethod.Get, "api/featureflag");
            // companyId 99 is requested, yet the chat entry reflects the token's company row:
            // utilizar_chat_rh false gives Estado 0, and titulo_chat_rh becomes the description.
            var company = api.Json(HttpMethod.Get, "api/featureflag?companyId=99");
            var one = api.Json(HttpMethod.Get, "api/featureflag/15");

            // Exactly two entries are expected, one per flag seeded, each with Estado 1 read as a
            // number.
            Assert.Equal(new[] { 1L, 1L }, all.OrderBy(x => (int)x["Id"]).Select(x => (long)x["Estado"]));
            var chat = company.Single(x => (int)x["Id"] == 17);
            Assert.Equal(new object[] { 0L, "Chat RRHH" }, new object[] { (long)chat["Estado"], (string)chat["Descripcion"] });
            Assert.Equal(15, (int)one.Single()["Id"]);
        }

        [Fact]
        public void PushTokenKeepsOneRowPerDeviceAndPurgesOldOnes()
        {
            // Both rows belong to employee 8: one token is older than sixty days and one is for
            // device-x.
            TestDb.Exec(@"INSERT INTO fcm_token (idcompania, idempleado, token, deviceuid, timestamp)
                          VALUES (@p0, 8, 'old', 'device-old', now() - interval '61 days'), (@p0, 8, 't0', 'device-x', now())", Seed.Company);

            // After employee 7 posts t1 for device-x, a single row is expected. The stale row is
            // purged, and the device-x row now holds employee 7 and token t1.
            var response = api.Send(HttpMethod.Post, "api/fcmtoken", new { IdCompania = Seed.Company, IdEmpleado = 7, Token = "t1", DeviceId = "device-x" });

            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            Assert.Equal("1 7 t1", TestDb.Scalar("SELECT count(*) || ' ' || max(idempleado) || ' ' || max(token) FROM fcm_token"));
        }

        [Fact]
        public void PayStubsOfPeriodAndOfLatestPeriod()
        {
            TestDb.Exec(@"INSERT INTO volante_pago (idcompania, codigo_empleado, codigonomina, fechanomina, anonomina, mesnomina, salario_periodo)
                          VALUES (@p0, 7, 1, '2024-01-31', 2024, 1, 100), (@p0, 7, 1, '2024-02-15', 2024, 2, 200),
                                 (@p0, 7, 2, '2024-02-29', 2024, 2, 300), (@p0, 8, 1, '2024-03-31', 2024, 3, 900)", Seed.Company);

            // A year and month select that month's stubs; ultimaNomina selects the latest pay
            // period instead.
            var period = api.Json(HttpMethod.Post, "api/nominas", new { empresaId = Seed.Company, empleadoId = 7, anoNomina = 2024, mesNomina = 1 });
            var latest = api.Json(HttpMethod.Post, "api/nominas", new { empresaId = Seed.Company, empleadoId = 7, ultimaNomina = true });

            Assert.Equal(new[] { 100m }, period["volantes"].Select(x => (decimal)x["Salario_Periodo"]));
            // The latest period yields 200 and 300, the two month-2 stubs of employee 7. Employee
            // 8's later stub is not counted.
            Assert.Equal(new[] { 200m, 300m }, latest["volantes"].Select(x => (decimal)x["Salario_Periodo"]));
        }

        public void Dispose()
        {
            api.Dispose();
        }
    }
}
