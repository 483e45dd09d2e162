using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Configuration;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Diagnostics;

namespace TalbeLio.Utility.Log
{
    /// <summary>
    /// Keeps each message, with its exception when there is one, in the Logs table of the
    /// program's database. A failed write goes to Trace instead, so logging never throws from
    /// inside an exception constructor.
    /// </summary>
    public class Log
    {
        public static void Create(string mensaje)
        {
            Write(mensaje, null);
        }

        public static void Create(Exception ex, string mensaje)
        {
            Write(mensaje, ex.ToString());
        }

        private static void Write(string mensaje, string detalle)
        {
            try
            {
                using (LogDb db = new LogDb())
                {
                    db.Logs.Add(new LogEntry { Fecha = DateTime.Now, Mensaje = mensaje, Detalle = detalle });
                    db.SaveChanges();
                }
            }
            catch (Exception e)
            {
                Trace.TraceError(mensaje + Environment.NewLine + detalle + Environment.NewLine + e.Message);
            }
        }

        [Table("Logs")]
        public class LogEntry
        {
            public int Id { get; set; }
            public DateTime Fecha { get; set; }
            public string Mensaje { get; set; }
            public string Detalle { get; set; }
        }

        /// <summary>
        /// The program's connection string (the second one, as ContextConnect reads it).
        /// </summary>
        private class LogDb : DbContext
        {
            static LogDb()
            {
                Database.SetInitializer<LogDb>(null);
            }

            public LogDb() : base(Conexion())
            {
            }

            public DbSet<LogEntry> Logs { get; set; }

            protected override void OnModelCreating(DbModelBuilder modelBuilder)
            {
                modelBuilder.HasDefaultSchema("dbo");
            }

            private static string Conexion()
            {
                SqlConnectionStringBuilder sb = new SqlConnectionStringBuilder(ConfigurationManager.ConnectionStrings[1].ConnectionString);
                if (ConfigurationManager.AppSettings["SQL_PASS_ENCRYPTION"] == "true")
                {
                    sb.Password = Encryption.Desencriptar(sb.Password);
                }
                return sb.ToString();
            }
        }
    }
}
