using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace TalbeLio.Tests
{
    /// <summary>
    /// Employee 7 under supervisor 9, request rows and a small image to attach.
    /// </summary>
    public static class SeedRequests
    {
        /// <summary>
        /// The filter's date range around today, as the app sends it.
        /// </summary>
        public static readonly string Desde = DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd");
        public static readonly string Hasta = DateTime.Today.AddDays(1).ToString("yyyy-MM-dd");

        public static void Employees()
        {
            Seed.Employee(9, "001-9");
            Seed.Employee(7, "001-7", supervisor: 9);
        }

        /// <summary>
        /// A 4x3 PNG drawn with System.Drawing.
        /// </summary>
        public static byte[] Png()
        {
            using (var bitmap = new Bitmap(4, 3))
            using (var stream = new MemoryStream())
            {
                bitmap.SetPixel(1, 1, Color.Red);
                bitmap.Save(stream, ImageFormat.Png);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// The PNG as the app attaches it (SolicitudeImageAttached).
        /// </summary>
        public static object[] Attached()
        {
            return new object[] { new { Fecha = DateTime.Today, Image = Convert.ToBase64String(Png()), Nombre = "foto.png" } };
        }

        /// <summary>
        /// True when the base64 answer holds a JPEG, as the compressed files are sent.
        /// </summary>
        public static bool IsJpeg(string base64)
        {
            byte[] bytes = Convert.FromBase64String(base64);
            return bytes[0] == 0xFF && bytes[1] == 0xD8;
        }

        public static void Permiso(int id, int estatus)
        {
            TestDb.Exec(@"INSERT INTO empleado_permisos_web (id, empleado, motivo, fecha_desde, fecha_hasta, estatus, aprobacionpendiente, fecha_registro)
                          VALUES (@p0, '7', '3', now(), now(), @p1, 9, now())", id, estatus);
        }

        public static void Licencia(int id, int estatus)
        {
            TestDb.Exec(@"INSERT INTO empleado_licencias_web (id_licencia, empleado, motivo, codigo_tipo_licencia, fecha_desde, fecha_hasta, estatus, aprobacionpendiente, fecha_registro)
                          VALUES (@p0, '7', '4', 2, now(), now(), @p1, 9, now())", id, estatus);
        }

        public static void Vacaciones(int id, int estatus, string comentario)
        {
            TestDb.Exec(@"INSERT INTO wsolicitud_vacaciones (idsolicitud, codigo_empleado, fecha_inicio, comentariovacaciones, fecha_registro, estatus)
                          VALUES (@p0, 7, now(), @p2, now(), @p1)", id, estatus, comentario);
        }
    }
}
