/*
 * Payroll totals per company, year, month and cedula. The year is a short, the month a byte, and
 * the amounts are nullable decimals, unlike in NominaPago.
 */
namespace TalbeLio.Domain.Entity
{
    public class FN_NominaPagos_Result
    {
        public int IdCompania { get; set; }
        public short AnoNomina { get; set; }
        public byte MesNomina { get; set; }
        public string CedulaEmpleado { get; set; }
        public decimal? Ingresos { get; set; }
        public decimal? Descuentos { get; set; }
        public decimal? Neto { get; set; }
    }
}
