using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;

namespace TalbeLio.Utility.Log
{
    /// <summary>
    /// Appends timestamped lines to a daily file in the folder named by the "LogDirectory" app
    /// setting (default: Logs under the application folder). A failed write goes to Trace instead,
    /// so logging never throws from inside an exception constructor.
    /// </summary>
    public class Log
    {
        private static readonly object locker = new object();

        public static void Create(string mensaje)
        {
            Write(mensaje);
        }

        public static void Create(Exception ex, string mensaje)
        {
            Write(mensaje + Environment.NewLine + ex);
        }

        private static void Write(string texto)
        {
            string linea = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + texto + Environment.NewLine;
            try
            {
                string carpeta = ConfigurationManager.AppSettings["LogDirectory"] ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Logs");
                lock (locker)
                {
                    Directory.CreateDirectory(carpeta);
                    System.IO.File.AppendAllText(Path.Combine(carpeta, "log-" + DateTime.Now.ToString("yyyyMMdd") + ".txt"), linea);
                }
            }
            catch (Exception e)
            {
                Trace.TraceError(linea + e.Message);
            }
        }
    }
}
