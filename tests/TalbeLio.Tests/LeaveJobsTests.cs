/*
 * Runs leave requests through the in-memory API, signing in as different employees. Employee 7
 * applies for leaves and employee 9 approves them, as set up by SeedRequests.Employees. The
 * constructor seeds leave reason 4 and leave type 2, then turns flag 32 on. Each test creates its
 * own Api inside a using block, so its token is dropped when the test ends.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using Xunit;

namespace TalbeLio.Tests
{
    /// <summary>
    /// Leaves listed, their files, requested and decided, with notifications off.
    /// </summary>
    public class LeaveJobsTests
    {
        public LeaveJobsTests()
        {
            TestDb.Clear();
            SeedRequests.Employees();
            TestDb.Exec("INSERT INTO motivo (codigo, descripcion, licencias) VALUES (4, 'Enfermedad', true)");
            TestDb.Exec("INSERT INTO tipos_licencias (codigo, descripcion, compania) VALUES (2, 'Médica', 1)");
            Seed.Flag(32, true);
        }

        [Fact]
        public void ListsTheLeavesToApproveWithFiles()
        {
            // Leave 2 is seeded with a different second argument and must drop out of the Status 1
            // list.
            SeedRequests.Licencia(1, 1);
            SeedRequests.Licencia(2, 2);
            TestDb.Exec("INSERT INTO empleado_licencias_web_docs (codigo_licencia, nombre, fecha, foto) VALUES (1, 'foto.png', now(), @p0)", SeedRequests.Png());
            using (var api = new Api())
            {
                api.SignIn(Seed.Company, "001-9", "secret");
                // SupervisorFind with UserId 9 asks for the leaves employee 9 has to approve,
                // within the SeedRequests date range.
                var leaves = api.Json(HttpMethod.Get, "api/licencia", new { SupervisorFind = true, Status = 1, DateStart = SeedRequests.Desde, DateEnd = SeedRequests.Hasta, UserId = 9 });

                // HasFiles is True because a document row points at leave 1.
                Assert.Equal("1:7:Enfermedad:Médica:True", string.Join(",", leaves.Select(x => $"{x["Id"]}:{x["EmpleadoId"]}:{x["MotivoDescription"]}:{x["TypeDescription"]}:{x["HasFiles"]}")));
                // Without a filter body, the same GET answers 400.
                Assert.Equal(HttpStatusCode.BadRequest, api.Send(HttpMethod.Get, "api/licencia").StatusCode);
            }
        }

        [Fact]
        public void GivesTheLeaveFilesCompressedToApplicantAndApprover()
        {
            SeedRequests.Licencia(1, 1);
            TestDb.Exec("INSERT INTO empleado_licencias_web_docs (codigo_licencia, nombre, fecha, foto) VALUES (1, 'foto.png', now(), @p0)", SeedRequests.Png());
            using (var api = new Api())
            {
                api.SignIn(Seed.Company, "001-7", "secret");
                var files = api.Json(HttpMethod.Get, "api/licencia/files?solicitudId=1");

                Assert.Equal("foto.png", (string)files.Single()["Nombre"]);
                // The stored PNG is returned as a JPEG, which SeedRequests.IsJpeg checks.
                Assert.True(SeedRequests.IsJpeg((string)files[0]["Image"]));
                // The approver, employee 9, can read the same files. Employee 8, who is neither
                // the applicant nor the approver, gets 403.
                api.SignIn(Seed.Company, "001-9", "secret");
                Assert.Single(api.Json(HttpMethod.Get, "api/licencia/files?solicitudId=1"));
                Seed.Employee(8, "001-8");
                api.SignIn(Seed.Company, "001-8", "secret");
                Assert.Equal(HttpStatusCode.Forbidden, api.Send(HttpMethod.Get, "api/licencia/files?solicitudId=1").StatusCode);
            }
        }

        [Fact]
        public void RequestsALeaveForTheSupervisorWithItsImage()
        {
            Seed.Parametros();
            using (var api = new Api())
            {
                api.SignIn(Seed.Company, "001-7", "secret");
                // Dates are relative to today, so the requested leave lies in the future whenever
                // the test runs.
                var answer = api.Json(HttpMethod.Post, "api/licencia", new { CompanyId = Seed.Company, EmployeeId = 7, MotivoId = 4, TipoId = 2, DateStart = DateTime.Today.AddDays(3),
                    DateEnd = DateTime.Today.AddDays(10), Comment = "Reposo", DateReturn = DateTime.Today.AddDays(11), AttachedImages = SeedRequests.Attached() });

                Assert.True((bool)answer);
                // The query joins the leave with its document. It expects status 1, pending
                // approver 9 and origin APP. It also expects the image stored unchanged, with the
                // same byte length as the PNG sent.
                Assert.Equal($"7:4:2:Reposo:1:9:APP:foto.png:{SeedRequests.Png().Length}", TestDb.Scalar(@"SELECT l.empleado || ':' || l.motivo || ':' || l.codigo_tipo_licencia || ':' || l.observaciones || ':' || l.estatus
                    || ':' || l.aprobacionpendiente || ':' || l.origen || ':' || d.nombre || ':' || octet_length(d.foto) FROM empleado_licencias_web l JOIN empleado_licencias_web_docs d ON d.codigo_licencia = l.id_licencia"));
            }
        }

        [Fact]
        public void SupervisorApprovesOneLeaveAndRejectsAnother()
        {
            SeedRequests.Licencia(1, 1);
            SeedRequests.Licencia(2, 1);
            using (var api = new Api())
            {
                api.SignIn(Seed.Company, "001-9", "secret");

                // Status 2 approves leave 1; status 5 with a Reason rejects leave 2.
                Assert.True((bool)api.Json(HttpMethod.Put, "api/licencia", new { Id = 1, UserId = 9, Status = 2, CompanyId = Seed.Company }));
                Assert.True((bool)api.Json(HttpMethod.Put, "api/licencia", new { Id = 2, UserId = 9, Status = 5, CompanyId = Seed.Company, Reason = "Sin soporte" }));
                // Only decided leaves have fecha_aprobacion. Both must record approver 9, and only
                // the rejected one has a reason.
                Assert.Equal("2::9,5:Sin soporte:9", TestDb.Scalar(@"SELECT string_agg(estatus || ':' || coalesce(razon_rechazo, '') || ':' || usuario_aprobacion, ',' ORDER BY id_licencia)
                    FROM empleado_licencias_web WHERE fecha_aprobacion IS NOT NULL"));
            }
        }
    }
}
