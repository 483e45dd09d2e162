/*
 * Entity Framework database-first context for the TalbeLio model. The constructor gets its
 * connection string from ContextConnect, so the model is read from the csdl, ssdl and msl
 * resources named there instead of being built from code. The sets expose the mapped tables and
 * views. Four function wrappers turn nullable arguments into ObjectParameters and return deferred
 * IQueryable results built from Entity SQL against the TalbeLioDb container.
 */
using TalbeLio.Domain.Entity;
using System;
using System.Data.Entity;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.Infrastructure;
using System.Data.Objects.DataClasses;
using System.Linq;
using System.Data.Entity.SqlServer;
using TalbeLio.Utility;

namespace TalbeLio.Repository
{
    public class TalbeLioDb : DbContext
    {
        public TalbeLioDb()
            : base(ContextConnect.getStringConnection())
        {
            // The value is never read; naming SqlProviderServices keeps a direct reference to the
            // EntityFramework.SqlServer provider assembly so it is deployed alongside this one.
            var ensureDLLIsCopied =
                 System.Data.Entity.SqlServer.SqlProviderServices.Instance;
        }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // The mapping comes only from the metadata in the connection string; if Entity
            // Framework tries to build the model from code, this throws instead of producing a
            // mapping.
            throw new UnintentionalCodeFirstException();
        }

        /// <summary>
        /// Each set queries and tracks one mapped entity; keys, columns and whether the source is a
        /// table or a view are defined in the model metadata, not by these declarations.
        /// </summary>
        public DbSet<Empleados> Empleados { get; set; }
        public DbSet<Session_Log> Session_Log { get; set; }
        public DbSet<Volante_Pago> Volante_Pago { get; set; }
        public DbSet<Fcm_Token> Fcm_Token { get; set; }
        public DbSet<Videos> Videos { get; set; }
        public DbSet<Empleado_Dependientes> Empleado_Dependientes { get; set; }
        public DbSet<Encuesta_Formulario> Encuesta_Formulario { get; set; }
        public DbSet<Feature_Flag> Feature_Flag { get; set; }
        public DbSet<Encuesta_Respuesta> Encuesta_Respuesta { get; set; }
        public DbSet<Solicitudes_Varias> Solicitudes_Varias { get; set; }
        public DbSet<Empleado_Permisos_Web> Empleado_Permisos_Web { get; set; }
        public DbSet<Motivo> Motivos { get; set; }
        public DbSet<wSolicitud_Vacaciones> wSolicitud_Vacaciones { get; set; }
        public DbSet<MIA_Mensaje_Bienvenida_Autoservicio> MIA_Mensaje_Bienvenida_Autoservicio { get; set; }
        public DbSet<Definicion_Posicion> Definicion_Posicion { get; set; }
        public DbSet<Configuracion_Notificaciones> Configuracion_Notificaciones { get; set; }
        public DbSet<Empleado_Session> Empleado_Session { get; set; }
        public DbSet<ChatView> ChatViews { get; set; }
        public DbSet<Parametros_Generales> Parametros_Generales { get; set; }
        public DbSet<Empleado_Permisos_Web_Docs> Empleado_Permisos_Web_Docs { get; set; }
        public DbSet<Solicitudes_Varias_Web_Docs> Solicitudes_Varias_Web_Docs { get; set; }
        public DbSet<Empleado_Licencias_Web> Empleado_Licencias_Web { get; set; }
        public DbSet<Tipo_Solicitud_Varias> Tipo_Solicitud_Varias { get; set; }
        public DbSet<Empleado_Licencias_Web_Docs> Empleado_Licencias_Web_Docs { get; set; }
        public DbSet<Politicas> Politicas { get; set; }
        public DbSet<Tipos_Licencias> Tipos_Licencias { get; set; }
        public DbSet<LicenciaView> LicenciaViews { get; set; }
        public DbSet<PermisosView> PermisosViews { get; set; }
        public DbSet<SolicitudVacacionesView> SolicitudVacacionesViews { get; set; }
        public DbSet<Chats_Autoservicio> Chats_Autoservicio { get; set; }
        public DbSet<Logs_cartas_empleo> Logs_cartas_empleo { get; set; }
        public DbSet<Destinatarios_Cartas_Certificacion> Destinatarios_Cartas_Certificacion { get; set; }


        /// <summary>
        /// The attribute binds this method to the function in the TalbeLioDb namespace so it can be
        /// used inside LINQ queries; called directly, it builds an Entity SQL query that runs only
        /// when the result is enumerated.
        /// </summary>
        [EdmFunction("TalbeLioDb", "FN_NominaPagos")]
        public virtual IQueryable<FN_NominaPagos_Result> FN_NominaPagos(Nullable<int> compania, Nullable<int> empleadoId, Nullable<int> ano)
        {
            // A null argument becomes a parameter that carries only its int type and no value, so
            // the function receives a database null; for example compania 3 with empleadoId null
            // passes 3 and NULL.
            var companiaParameter = compania.HasValue ?
                new ObjectParameter("compania", compania) :
                new ObjectParameter("compania", typeof(int));

            var empleadoIdParameter = empleadoId.HasValue ?
                new ObjectParameter("empleadoId", empleadoId) :
                new ObjectParameter("empleadoId", typeof(int));

            var anoParameter = ano.HasValue ?
                new ObjectParameter("ano", ano) :
                new ObjectParameter("ano", typeof(int));

            // The @ names in the Entity SQL text are bound by name to the ObjectParameters above,
            // so renaming one side alone breaks the call.
            return ((IObjectContextAdapter)this).ObjectContext.CreateQuery<FN_NominaPagos_Result>("[TalbeLioDb].[FN_NominaPagos](@compania, @empleadoId, @ano)", companiaParameter, empleadoIdParameter, anoParameter);
        }


        /// <summary>
        /// Wraps FN_EmpleadoCumpleanos with a single company argument; a null company is passed as
        /// a typed database null, as in FN_NominaPagos.
        /// </summary>
        [EdmFunction("TalbeLioDb", "FN_EmpleadoCumpleanos")]
        public virtual IQueryable<FN_EmpleadoCumpleanos_Result> FN_EmpleadoCumpleanos(Nullable<int> compania)
        {
            var companiaParameter = compania.HasValue ?
                new ObjectParameter("compania", compania) :
                new ObjectParameter("compania", typeof(int));

            return ((IObjectContextAdapter)this).ObjectContext.CreateQuery<FN_EmpleadoCumpleanos_Result>("[TalbeLioDb].[FN_EmpleadoCumpleanos](@compania)", companiaParameter);
        }

        /// <summary>
        /// Same pattern with two arguments; here the parameter names are CompaniaId and EmpleadoId,
        /// matching the capitalized placeholders in the query text.
        /// </summary>
        [EdmFunction("TalbeLioDb", "FN_ValidarLimiteCartasEmpleado")]
        public virtual IQueryable<FN_ValidarLimiteCartasEmpleado_Result> FN_ValidarLimiteCartasEmpleado(Nullable<int> companiaId, Nullable<int> empleadoId)
        {
            var com = companiaId.HasValue ?
                new ObjectParameter("CompaniaId", companiaId) :
                new ObjectParameter("CompaniaId", typeof(int));

            var emp = empleadoId.HasValue ?
                new ObjectParameter("EmpleadoId", empleadoId) :
                new ObjectParameter("EmpleadoId", typeof(int));

            return ((IObjectContextAdapter)this).ObjectContext.CreateQuery<FN_ValidarLimiteCartasEmpleado_Result>("[TalbeLioDb].[FN_ValidarLimiteCartasEmpleado](@CompaniaId, @EmpleadoId)", com, emp);
        }

        /// <summary>
        /// The employee code is a long, so its null placeholder is typed as long; the three strings
        /// are checked against null instead of HasValue, and an empty string is passed as it is,
        /// not as a null.
        /// </summary>
        [EdmFunction("TalbeLioDb", "FN_EmpleadoDatosCarta")]
        public virtual IQueryable<FN_EmpleadoDatosCarta_Result> FN_EmpleadoDatosCarta(Nullable<long> codigo_Empleado, string idioma, string tipoSalario, string direccion)
        {
            var codigoEmpleadoParameter = codigo_Empleado.HasValue ?
                new ObjectParameter("Codigo_Empleado", codigo_Empleado) :
                new ObjectParameter("Codigo_Empleado", typeof(long));

            var idiomaParameter = idioma != null ?
                new ObjectParameter("Idioma", idioma) :
                new ObjectParameter("Idioma", typeof(string));

            var tipoSalarioParameter = tipoSalario != null ?
                new ObjectParameter("TipoSalario", tipoSalario) :
                new ObjectParameter("TipoSalario", typeof(string));

            var direccionParameter = direccion != null ?
                new ObjectParameter("Direccion", direccion) :
                new ObjectParameter("Direccion", typeof(string));

            return ((IObjectContextAdapter)this).ObjectContext.CreateQuery<FN_EmpleadoDatosCarta_Result>("[TalbeLioDb].[FN_EmpleadoDatosCarta](@Codigo_Empleado, @Idioma, @TipoSalario, @Direccion)", codigoEmpleadoParameter, idiomaParameter, tipoSalarioParameter, direccionParameter);
        }
    }
}
