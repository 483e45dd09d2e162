/*
 * Birthday result row with Fecha_Nacimiento as a string and DiaCumpleano as a nullable int;
 * BirthdayResponse carries lists of it.
 */
namespace TalbeLio.Domain.Entity
{
    public class FN_EmpleadoCumpleanos_Result
    {
        public string CedulaEmpleado { get; set; }
        public string NombreEmpleado { get; set; }
        public string Fecha_Nacimiento { get; set; }
        public int IdCompania { get; set; }
        public int? DiaCumpleano { get; set; }
        public string Concepto { get; set; }
    }
}
