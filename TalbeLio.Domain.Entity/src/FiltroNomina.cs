/*
 * Payroll query filter by company, year, month and employee, with ultimaNomina as an extra flag.
 */
namespace TalbeLio.Domain.Entity
{
    public class FiltroNomina
    {
        public int empresaId { get; set; }
        public int anoNomina { get; set; }
        public int mesNomina { get; set; }
        public int empleadoId { get; set; }
        public bool ultimaNomina { get; set; }
    }
}
