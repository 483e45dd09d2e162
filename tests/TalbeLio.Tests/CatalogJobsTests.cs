/*
 * Checks the catalog endpoints that the mobile app reads: policies, position description files,
 * permit and leave reasons, leave types, request types and videos. Each call goes through the
 * in-memory API, signed in as employee 7. The constructor clears the database, seeds the employee,
 * signs in and inserts three reasons. Two of these reasons are flagged for permits and one for
 * leaves, and the reason tests depend on that split. Each test then inserts its own rows and
 * compares selected JSON fields of the answer.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Text;
using Xunit;

namespace TalbeLio.Tests
{
    /// <summary>
    /// Policies, position description, reasons, leave and request types, videos.
    /// </summary>
    public class CatalogJobsTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets its own wrapper; the wrapper holds only the bearer token, while
        /// the HTTP client and server are shared.
        /// </summary>
        private readonly Api api = new Api();

        public CatalogJobsTests()
        {
            TestDb.Clear();
            Seed.Employee(7, "001-7", "secret");
            api.SignIn(Seed.Company, "001-7", "secret");
            TestDb.Exec(@"INSERT INTO motivo (codigo, descripcion, permisos, licencias)
                          VALUES (1, 'Médico', true, false), (2, 'Estudios', true, false), (3, 'Maternidad', false, true)");
        }

        [Fact]
        public void PoliciesForMyAudience()
        {
            // The five policies are: one with no audience, one for positions 5 and 10, one for
            // position 99, one for supervisors only and one inactive. Only the first two are
            // expected back. That means the seeded employee's position is in the list 5, 10 and
            // the employee is not a supervisor.
            TestDb.Exec(@"INSERT INTO politicas (codigo, titulo, fecha_registro, activo, audienciaposicion, solosupervisor) VALUES
                          (1, 'Todos', '2024-02-01', true, NULL, NULL), (2, 'Mi puesto', '2024-01-01', true, '5, 10', false),
                          (3, 'Otro puesto', '2024-01-01', true, '99', NULL), (4, 'Supervisores', '2024-01-01', true, NULL, true),
                          (5, 'Inactiva', '2024-01-01', false, NULL, NULL)");

            // The filter is sent as a JSON body on a GET request.
            var policies = api.Json(HttpMethod.Get, "api/politicas", new { EmpleadoId = 7, EmpresaId = Seed.Company });

            Assert.Equal(new[] { "Mi puesto", "Todos" }, policies.Select(x => (string)x["Title"]));
        }

        [Fact]
        public void PolicyByIdWithPdf()
        {
            // The PDF bytes go in as a bytea parameter; the answer carries them as base64 in
            // Archivo, which is decoded back for the check.
            TestDb.Exec("INSERT INTO politicas (codigo, titulo, archivopdf) VALUES (1, 'Vacaciones', @p0), (2, 'Otra', NULL)", Encoding.ASCII.GetBytes("%PDF-1.4"));

            var policy = api.Json(HttpMethod.Get, "api/politicas/byid?id=1");

            Assert.Equal("Vacaciones", (string)policy["Title"]);
            Assert.Equal("%PDF-1.4", Encoding.ASCII.GetString(Convert.FromBase64String((string)policy["Archivo"])));
        }

        [Fact]
        public void PositionDescriptionOfMyPosition()
        {
            // The two description rows differ only in posicion_codigo; expecting analista.pdf
            // means the lookup uses the employee's position, 10.
            TestDb.Exec(@"INSERT INTO definicion_posicion (compania_codigo, clase_empleado_codigo, nivel_codigo, clasificacion_codigo, posicion_codigo, nombre_archivo)
                          VALUES (@p0, 0, 0, 0, 11, 'otro.pdf'), (@p0, 0, 0, 0, 10, 'analista.pdf')", Seed.Company);

            var file = api.Json(HttpMethod.Get, "api/puestos", new { companyId = Seed.Company, employeeId = 7 });

            Assert.Equal("analista.pdf", (string)file["Nombre_Archivo"]);
        }

        [Fact]
        public void PermitReasonsByDescription()
        {
            // motivoType 1 picks the reasons flagged permisos, which leaves out Maternidad. The
            // expected list is ordered by description.
            var reasons = api.Json(HttpMethod.Get, "api/motivos?motivoType=1");

            Assert.Equal(new[] { "Estudios", "Médico" }, reasons.Select(x => (string)x["Descripcion"]));
        }

        [Fact]
        public void LeaveReasonsAndTypesOfMyCompanyAndPayType()
        {
            // Setting pay type M means a leave type must match both the company and the pay type:
            // row 2 fails on the company and row 3 on the pay type.
            TestDb.Exec("UPDATE empleados SET tipo_asalariado = 'M' WHERE codigo_empleado = 7");
            TestDb.Exec("INSERT INTO tipos_licencias (codigo, descripcion, compania, tipo_asalariado) VALUES (1, 'Sin sueldo', @p0, 'M'), (2, 'Otra empresa', 2, 'M'), (3, 'Por hora', @p0, 'H')", Seed.Company);

            var licencia = api.Json(HttpMethod.Get, "api/motivos/licencia?companyId=1&employeeId=7");

            // Only the one reason flagged licencias is expected back.
            Assert.Equal("Maternidad", (string)licencia["Motivos"].Single()["Descripcion"]);
            Assert.Equal("Sin sueldo", (string)licencia["TipoLicencia"].Single()["Descripcion"]);
        }

        [Fact]
        public void RequestTypes()
        {
            TestDb.Exec("INSERT INTO tipo_solicitud_varias (codigo, descripcion, flujo_aprobacion) VALUES (1, 'Carta', true), (2, 'Constancia', false)");

            var types = api.Json(HttpMethod.Get, "api/tipo_solicitud_varias");

            // The test sorts the descriptions itself, so it checks which types come back and not
            // their order.
            Assert.Equal(new[] { "Carta", "Constancia" }, types.Select(x => (string)x["Descripcion"]).OrderBy(x => x));
        }

        [Fact]
        public void VideosOfCompanyAndPosition()
        {
            // The expected URLs show that a type 1 row is matched by the company id sent and a
            // type 2 row by the position. The type 1 row with code 10 must be ignored.
            TestDb.Exec("INSERT INTO videos (tipo_codigo, codigo, video) VALUES (1, 1, 'https://v/empresa'), (1, 10, 'https://v/otra'), (2, 10, 'https://v/puesto')");

            var videos = api.Json(HttpMethod.Get, "api/videos", new { empresaId = Seed.Company, posicionId = 10 });

            Assert.Equal("https://v/empresa", (string)videos["institucionUrl"]);
            Assert.Equal("https://v/puesto", (string)videos["posicionUrl"]);
        }

        /// <summary>
        /// This only clears the token kept by the wrapper; the shared server and client stay up for
        /// the next test.
        /// </summary>
        public void Dispose()
        {
            api.Dispose();
        }
    }
}
