/*
 * A flat data class with no behaviour: it is only public get/set properties, with no logic,
 * validation or shared state, so the code that fills it decides which fields get values. Every
 * value-type property is nullable, so a missing numeric value reads as null rather than zero.
 * Strings and numbers are set independently of each other.
 */
namespace TalbeLio.Domain.Entity
{
    public class FN_EmpleadoDatosCarta_Result
    {
        /// <summary>
        /// A nullable long, so a missing code stays null instead of becoming 0; callers must check
        /// HasValue before using it.
        /// </summary>
        public long? Empleado_Codigo { get; set; }
        public string Empleado_Cedula { get; set; }
        public string Empleado_Nombre { get; set; }
        public string Empleado_Sexo { get; set; }
        public string Empleado_Prefijo { get; set; }
        public string Empleado_Telefono1 { get; set; }
        public string Empleado_Telefono2 { get; set; }
        public string Empleado_Celular_Corporativo { get; set; }
        public string Empleado_Celular_Personal { get; set; }
        public string Empleado_Email_Corporativo { get; set; }
        public string Empleado_Email_Personal { get; set; }
        /// <summary>
        /// This date is stored as text, not as DateTime, so nothing here parses it. The nullable
        /// day, month and year integers below are separate fields, and nothing in this class keeps
        /// them in step with this string.
        /// </summary>
        public string Empleado_Fecha_Ingreso { get; set; }
        public string Empleado_Fecha_Ingreso_Descripcion { get; set; }
        public int? Empleado_Fecha_Ingreso_Dia { get; set; }
        public int? Empleado_Fecha_Ingreso_Mes { get; set; }
        public int? Empleado_Fecha_Ingreso_Ano { get; set; }
        public string Empleado_Fecha_Nacimiento { get; set; }
        public string Empleado_Fecha_Nacimiento_Descripcion { get; set; }
        public int? Empleado_Edad { get; set; }
        public int? Empleado_Posicion_Codigo { get; set; }
        public string Empleado_Posicion_Descripcion { get; set; }
        public int? Empleado_Departamento_Id { get; set; }
        public string Empleado_Departamento_Descripcion { get; set; }
        public int? Empleado_Facilidad_Codigo { get; set; }
        public string Empleado_Facilidad_Descripcion { get; set; }
        public int? Empleado_Clase_Codigo { get; set; }
        public string Empleado_Clase_Descripcion { get; set; }
        public int? Empleado_Nivel_Codigo { get; set; }
        public string Empleado_Nivel_Descripcion { get; set; }
        public int? Empleado_Clasificacion_Codigo { get; set; }
        public string Empleado_Clasificacion_Descripcion { get; set; }
        public int? Empleado_Tipo_Codigo { get; set; }
        public string Empleado_Tipo_Descripcion { get; set; }
        public string Empleado_Tipo_Salario { get; set; }
        /// <summary>
        /// Each salary has three fields: a nullable decimal and two strings. The strings are not
        /// computed from the decimal here, so changing one field leaves the other two unchanged.
        /// </summary>
        public decimal? Empleado_Salario_Hora { get; set; }
        public string Empleado_Salario_Hora_Formateado { get; set; }
        public string Empleado_Salario_Hora_Descripcion { get; set; }
        public decimal? Empleado_Salario_Mensual { get; set; }
        public string Empleado_Salario_Mensual_Formateado { get; set; }
        public string Empleado_Salario_Mensual_Descripcion { get; set; }
        public decimal? Empleado_Salario_Anual { get; set; }
        public string Empleado_Salario_Anual_Formateado { get; set; }
        public string Empleado_Salario_Anual_Descripcion { get; set; }
        /// <summary>
        /// These are two separate nullable integers, and nothing in this class links them or checks
        /// one against the other.
        /// </summary>
        public int? Empresa_Id { get; set; }
        public int? Empresa_Id_Interno { get; set; }
        public string Empresa_Nombre { get; set; }
        public string Empresa_Moneda { get; set; }
        public string Empresa_Direccion { get; set; }
        /// <summary>
        /// This date exists only as text strings, with no numeric day, month or year fields.
        /// </summary>
        public string Fecha_Emision { get; set; }
        public string Fecha_Emision_Descripcion { get; set; }
        public string Firma_Nombre { get; set; }
        public string Firma_Posicion { get; set; }
        public string Direccion_Destino { get; set; }
    }
}
