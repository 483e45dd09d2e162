/*
 * Exercises the permit endpoints through the HTTP API: listing one's own permits and those to
 * approve, downloading a permit's files, filing a permit, and deciding on permits. The constructor
 * clears the database, seeds the employees and reason 3 marked for permits, and sets flag 20. Each
 * test adds only the permits and documents it needs.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using Xunit;

namespace TalbeLio.Tests
{
    /// <summary>
    /// Permits listed, their files, requested and decided, with notifications off.
    /// </summary>
    public class PermitJobsTests
    {
        public PermitJobsTests()
        {
            TestDb.Clear();
            SeedRequests.Employees();
            // permisos true makes reason 3 valid for permits.
            TestDb.Exec("INSERT INTO motivo (codigo, descripcion, permisos) VALUES (3, 'Cita médica', true)");
            Seed.Flag(20, true);
        }

        [Fact]
        public void ListsMyPermitsAndThoseToApproveWithFiles()
        {
            SeedRequests.Permiso(1, 1);
            SeedRequests.Permiso(2, 2);
            // Only permit 1 has a document, so HasFiles should be True for it and False for permit
            // 2.
            TestDb.Exec("INSERT INTO empleado_permisos_web_docs (codigo_permiso, nombre, fecha, foto) VALUES (1, 'foto.png', now(), @p0)", SeedRequests.Png());
            using (var api = new Api())
            {
                api.SignIn(Seed.Company, "001-7", "secret");
                // Employee 7's own permits with status 1, which should match permit 1 alone.
                var mine = api.Json(HttpMethod.Get, "api/permisos", new { supervisorFind = false, status = 1, dateStart = SeedRequests.Desde, dateEnd = SeedRequests.Hasta, userId = 7 });
                api.SignIn(Seed.Company, "001-9", "secret");
                // Signed in as employee 9, who should see employee 7's permit 2 as one to approve
                // under status 2.
                var toApprove = api.Json(HttpMethod.Get, "api/permisos", new { supervisorFind = true, status = 2, dateStart = SeedRequests.Desde, dateEnd = SeedRequests.Hasta, userId = 9 });

                Assert.Equal("1:True:Cita médica", $"{mine.Count()}:{mine[0]["HasFiles"]}:{mine[0]["MotivoDescription"]}");
                Assert.Equal("2:False:Empleado 7", $"{toApprove[0]["id"]}:{toApprove[0]["HasFiles"]}:{toApprove[0]["EmpleadoNombre"]}");
            }
        }

        [Fact]
        public void GivesThePermitFilesCompressedToItsApplicantNotToOthers()
        {
            SeedRequests.Permiso(1, 1);
            TestDb.Exec("INSERT INTO empleado_permisos_web_docs (codigo_permiso, nombre, fecha, foto) VALUES (1, 'foto.png', now(), @p0)", SeedRequests.Png());
            using (var api = new Api())
            {
                api.SignIn(Seed.Company, "001-7", "secret");
                var files = api.Json(HttpMethod.Get, "api/permisos/files?solicitudId=1");

                Assert.Equal("foto.png", (string)files.Single()["Nombre"]);
                // The PNG is given back as a JPEG.
                Assert.True(SeedRequests.IsJpeg((string)files[0]["Image"]));
                // Employee 8 is created only now, then signs in on the same Api.
                Seed.Employee(8, "001-8");
                api.SignIn(Seed.Company, "001-8", "secret");
                // A permit belonging to someone else is refused with 403.
                Assert.Equal(HttpStatusCode.Forbidden, api.Send(HttpMethod.Get, "api/permisos/files?solicitudId=1").StatusCode);
            }
        }

        [Fact]
        public void RequestsAPermitForTheSupervisorAndRefusesTheSameDates()
        {
            // Filing a permit needs the general parameters.
            Seed.Parametros();
            // The permit runs from three to four days ahead, two days in all, with return on day
            // five.
            var body = new { companyId = Seed.Company, employeeId = 7, motivoId = 3, dateStart = DateTime.Today.AddDays(3), dateEnd = DateTime.Today.AddDays(4), comment = "Cita", dateReturn = DateTime.Today.AddDays(5), attachedImages = SeedRequests.Attached() };
            using (var api = new Api())
            {
                api.SignIn(Seed.Company, "001-7", "secret");

                Assert.True((bool)api.Json(HttpMethod.Post, "api/permisos", body));
                // Expected values: employee 7, reason 3, the comment, status 1, pending approver
                // 9, 2 days, then the document's name and byte length.
                Assert.Equal($"7:3:Cita:1:9:2:foto.png:{SeedRequests.Png().Length}", TestDb.Scalar(@"SELECT p.empleado || ':' || p.motivo || ':' || p.observaciones || ':' || p.estatus || ':' || p.aprobacionpendiente
                    || ':' || p.total_dias || ':' || d.nombre || ':' || octet_length(d.foto) FROM empleado_permisos_web p JOIN empleado_permisos_web_docs d ON d.codigo_permiso = p.id"));
                // Posting the same dates again is refused with EXISTE_SOLICITUD_CON_MISMA_FECHA.
                Assert.Contains("EXISTE_SOLICITUD_CON_MISMA_FECHA", api.Send(HttpMethod.Post, "api/permisos", body).Content.ReadAsStringAsync().Result);
            }
        }

        [Fact]
        public void SupervisorApprovesOnePermitAndCancelsAnother()
        {
            SeedRequests.Permiso(1, 1);
            SeedRequests.Permiso(2, 1);
            using (var api = new Api())
            {
                api.SignIn(Seed.Company, "001-9", "secret");

                Assert.True((bool)api.Json(HttpMethod.Put, "api/permisos", new { id = 1, userId = 9, status = 2, companyId = Seed.Company }));
                // Status 5 carries a reason. The status 2 call above sends none.
                Assert.True((bool)api.Json(HttpMethod.Put, "api/permisos", new { id = 2, userId = 9, status = 5, companyId = Seed.Company, reason = "Sin cupo" }));
                // Ordered by id, the string is permit 1 with status 2 and an empty reason, then
                // permit 2 with status 5 and its reason. Both record user 9 as approver.
                Assert.Equal("2::9,5:Sin cupo:9", TestDb.Scalar(@"SELECT string_agg(estatus || ':' || coalesce(razon_rechazo, '') || ':' || usuario_aprobacion, ',' ORDER BY id)
                    FROM empleado_permisos_web WHERE fecha_aprobacion IS NOT NULL"));
            }
        }
    }
}
