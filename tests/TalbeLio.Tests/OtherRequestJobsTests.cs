/*
 * Files an other request with one image through POST api/solicitudes, signed in as employee 7. It
 * then checks the stored request and its document with a single join. The request type has no
 * approval flow.
 */
using System.Net.Http;
using Xunit;

namespace TalbeLio.Tests
{
    /// <summary>
    /// Another request filed with an image, with notifications off.
    /// </summary>
    public class OtherRequestJobsTests
    {
        public OtherRequestJobsTests()
        {
            TestDb.Clear();
            SeedRequests.Employees();
            // flujo_aprobacion false for type 1.
            TestDb.Exec("INSERT INTO tipo_solicitud_varias (codigo, descripcion, flujo_aprobacion) VALUES (1, 'Carta de trabajo', false)");
            Seed.Flag(21, true);
        }

        [Fact]
        public void FilesARequestWithItsImage()
        {
            using (var api = new Api())
            {
                api.SignIn(Seed.Company, "001-7", "secret");
                var answer = api.Json(HttpMethod.Post, "api/solicitudes", new { empleadoId = 7, tipoSolicitud = 1, comentario = "Para el banco", companyId = Seed.Company, attachedImages = SeedRequests.Attached() });

                Assert.True((bool)answer);
                // octet_length must equal the PNG's length, so the stored file keeps the bytes as
                // sent. Only today's requests are matched.
                Assert.Equal($"7:1:Para el banco:foto.png:{SeedRequests.Png().Length}", TestDb.Scalar(@"SELECT s.no_empleado || ':' || s.tipo_solicitud || ':' || s.comentario || ':' || d.nombre || ':' || octet_length(d.foto)
                    FROM solicitudes_varias s JOIN solicitudes_varias_web_docs d ON d.codigo_solicitud_varia = s.id_solicitud WHERE s.fecha = CURRENT_DATE"));
            }
        }
    }
}
