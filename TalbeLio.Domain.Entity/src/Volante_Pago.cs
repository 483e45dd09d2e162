using TalbeLio.Utility.UnitWork.Entity;
using System;
using System.ComponentModel.DataAnnotations;

namespace TalbeLio.Domain.Entity
{
    /// <summary>
    /// Pay stub line of one payroll (CodigoNomina) for an employee, year and month.
    /// </summary>
    public class Volante_Pago : EntityBase
    {
        [Key]
        public int Id { get; set; }
        public int IdCompania { get; set; }
        public string NombreCompania { get; set; }
        public long Codigo_Empleado { get; set; }
        public int? CodigoNomina { get; set; }
        public DateTime? FechaNomina { get; set; }
        public int AnoNomina { get; set; }
        public int MesNomina { get; set; }
        public decimal? Salario_Periodo { get; set; }
        public bool? Mostrar_Salario_Periodo { get; set; }
    }
}
