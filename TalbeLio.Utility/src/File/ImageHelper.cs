using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;

namespace TalbeLio.Utility.File
{
    /// <summary>
    /// Re-encodes images as JPEG at a given quality, scaled down so the longer side is at most
    /// maxSize pixels.
    /// </summary>
    public class ImageHelper
    {
        public static byte[] CompressImage(byte[] image, int quality, int maxSize)
        {
            // GDI+ needs the source stream open while the Image is in use, so entrada outlives
            // original.
            using (MemoryStream entrada = new MemoryStream(image))
            using (Image original = Image.FromStream(entrada))
            {
                // Never enlarges: 4000x3000 with maxSize 1000 gives 0.25 and 1000x750; 800x600
                // stays as is.
                double escala = Math.Min(1.0, (double)maxSize / Math.Max(original.Width, original.Height));
                int ancho = Math.Max(1, (int)(original.Width * escala));
                // At least 1 pixel: 5000x2 scaled by 0.2 would otherwise give a height of 0.
                int alto = Math.Max(1, (int)(original.Height * escala));

                using (Bitmap destino = new Bitmap(ancho, alto))
                using (MemoryStream salida = new MemoryStream())
                {
                    using (Graphics g = Graphics.FromImage(destino))
                    {
                        // JPEG has no alpha, so transparent areas come out white instead of the
                        // bitmap's default transparent black.
                        g.Clear(Color.White);
                        g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                        g.DrawImage(original, 0, 0, ancho, alto);
                    }

                    ImageCodecInfo jpeg = ImageCodecInfo.GetImageEncoders().First(x => x.FormatID == ImageFormat.Jpeg.Guid);
                    EncoderParameters parametros = new EncoderParameters(1);
                    // quality is the JPEG encoder's 0 to 100 quality level.
                    parametros.Param[0] = new EncoderParameter(Encoder.Quality, (long)quality);
                    destino.Save(salida, jpeg, parametros);
                    return salida.ToArray();
                }
            }
        }
    }
}
