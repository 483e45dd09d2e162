/*
 * Same fields as FN_NominaPagos_Result, but Ingresos, Descuentos and Neto are non-nullable
 * decimals, so a missing amount reads as 0.
 */
namespace TalbeLio.Domain.Entity
{
    public class NominaPago
    {
        public int IdCompania { get; set; }
        public short AnoNomina { get; set; }
        public byte MesNomina { get; set; }
        public string CedulaEmpleado { get; set; }
        public decimal Ingresos { get; set; }
        public decimal Descuentos { get; set; }
        public decimal Neto { get; set; }
    }
}
