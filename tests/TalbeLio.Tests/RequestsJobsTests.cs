/*
 * Drives the other-requests endpoints as employee 7: listing his own requests with their type
 * descriptions, and fetching a request's files. Each test gets a cleared database and a signed-in
 * Api, and Dispose releases the Api.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using Xunit;

namespace TalbeLio.Tests
{
    /// <summary>
    /// An employee's other requests and the files of one of them.
    /// </summary>
    public class RequestsJobsTests : IDisposable
    {
        /// <summary>
        /// A valid 1x1 PNG.
        /// </summary>
        private const string Png = "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNk+M9QDwADhgGAWjR9awAAAABJRU5ErkJggg==";

        /// <summary>
        /// Created per test instance, signed in by the constructor and disposed in Dispose.
        /// </summary>
        private readonly Api api = new Api();

        public RequestsJobsTests()
        {
            TestDb.Clear();
            Seed.Employee(7, "001-7", "secret");
            api.SignIn(Seed.Company, "001-7", "secret");
        }

        [Fact]
        public void MyRequestsNewestFirstWithTypeDescription()
        {
            TestDb.Exec("INSERT INTO tipo_solicitud_varias (codigo, descripcion) VALUES (1, 'Carta'), (2, 'Constancia')");
            // The row of employee 8 must not show up in employee 7's list.
            TestDb.Exec(@"INSERT INTO solicitudes_varias (fecha, no_empleado, tipo_solicitud, comentario)
                          VALUES ('2024-01-10', 7, 1, 'primera'), ('2024-01-11', 8, 1, 'ajena'), ('2024-01-12', 7, 2, 'segunda')");

            var requests = api.Json(HttpMethod.Get, "api/solicitudes/7");

            // The later-dated request comes first. Each entry pairs the comment with its type
            // description.
            Assert.Equal(new[] { "segunda Constancia", "primera Carta" }, requests.Select(x => x["Comentario"] + " " + x["Desc_Solicitud"]));
        }

        [Fact]
        public void FilesOfRequestComeAsJpegToItsApplicantOnly()
        {
            // Request 5 belongs to employee 7 and request 6 to employee 8.
            TestDb.Exec("INSERT INTO solicitudes_varias (id_solicitud, fecha, no_empleado) VALUES (5, '2024-01-10', 7), (6, '2024-01-10', 8)");
            TestDb.Exec("INSERT INTO solicitudes_varias_web_docs (codigo_solicitud_varia, nombre, fecha, foto) VALUES (5, 'foto.png', '2024-01-10', @p0), (6, 'otra.png', '2024-01-10', @p0)",
                Convert.FromBase64String(Png));

            var file = api.Json(HttpMethod.Get, "api/solicitudes/files?solicitudId=5").Single();

            Assert.Equal("foto.png", (string)file["Nombre"]);
            // FF D8 is the JPEG start-of-image marker, so the stored PNG comes back converted.
            Assert.Equal(new byte[] { 0xFF, 0xD8 }, Convert.FromBase64String((string)file["Image"]).Take(2));
            // The signed-in employee gets 403 for another employee's request.
            Assert.Equal(HttpStatusCode.Forbidden, api.Send(HttpMethod.Get, "api/solicitudes/files?solicitudId=6").StatusCode);
        }

        public void Dispose()
        {
            api.Dispose();
        }
    }
}
