/*
 * Seeds employee 7 under supervisor 9 and vacation requests 1 (status 1) and 2 (status 2) dated
 * today, then signs in as supervisor 9 against api/vacaciones. SeedRequests.Desde and Hasta
 * bracket today, so only the status filter separates the requests.
 */
using System.Linq;
using System.Net.Http;
using Xunit;

namespace TalbeLio.Tests
{
    /// <summary>
    /// The vacations a supervisor has to decide, and the decision, with notifications off.
    /// </summary>
    public class VacationJobsTests
    {
        public VacationJobsTests()
        {
            TestDb.Clear();
            SeedRequests.Employees();
            SeedRequests.Vacaciones(1, 1, "Viaje");
            SeedRequests.Vacaciones(2, 2, "Playa");
        }

        [Fact]
        public void ListsTheVacationsOfTheSupervisorsStaff()
        {
            using (var api = new Api())
            {
                api.SignIn(Seed.Company, "001-9", "secret");
                // The status 1 filter should leave request 1 only, not the status 2 request.
                var vacations = api.Json(HttpMethod.Get, "api/vacaciones", new { supervisorId = 9, status = 1, dateStart = SeedRequests.Desde, dateEnd = SeedRequests.Hasta });

                Assert.Equal("1:7:Viaje", string.Join(",", vacations.Select(x => $"{x["IdSolicitud"]}:{x["Codigo_Empleado"]}:{x["ComentarioVacaciones"]}")));
            }
        }

        [Fact]
        public void SupervisorApprovesOneVacationAndCancelsAnother()
        {
            // A second pending request, for the cancellation.
            SeedRequests.Vacaciones(3, 1, "Montaña");
            using (var api = new Api())
            {
                api.SignIn(Seed.Company, "001-9", "secret");

                // Status 2 approves; the next call's status 5 with reasonToCancel cancels.
                Assert.True((bool)api.Json(HttpMethod.Put, "api/vacaciones", new { id = 1, supervisorId = 9, status = 2, companyId = Seed.Company }));
                Assert.True((bool)api.Json(HttpMethod.Put, "api/vacaciones", new { id = 3, supervisorId = 9, status = 5, companyId = Seed.Company, reasonToCancel = "Cierre de año" }));
                // Only rows decided here have fecha_aprobacion set. Approval leaves razon_rechazo
                // empty (hence "::"), and both record supervisor 9 as usuario_aprobacion.
                Assert.Equal("1:2::9,3:5:Cierre de año:9", TestDb.Scalar(@"SELECT string_agg(idsolicitud || ':' || estatus || ':' || coalesce(razon_rechazo, '') || ':' || usuario_aprobacion, ',' ORDER BY idsolicitud)
                    FROM wsolicitud_vacaciones WHERE fecha_aprobacion IS NOT NULL"));
            }
        }
    }
}
