/*
 * Data class pairing nullable counts and limits with three non-nullable integer flags.
 */
namespace TalbeLio.Domain.Entity
{
    public class FN_ValidarLimiteCartasEmpleado_Result
    {
        public int? Diario { get; set; }
        public int? Semanal { get; set; }
        public int? Mensual { get; set; }
        public int? Limite_Carta_Empleado_Diario { get; set; }
        public int? Limite_Carta_Empleado_Semanal { get; set; }
        public int? Limite_Carta_Empleado_Mensual { get; set; }
        /// <summary>
        /// Non-nullable, so an unset flag reads as 0, while unset counts and limits read as null.
        /// </summary>
        public int PuedeGenerarDiario { get; set; }
        public int PuedeGenerarSemanal { get; set; }
        public int PuedeGenerarMensual { get; set; }
    }
}
