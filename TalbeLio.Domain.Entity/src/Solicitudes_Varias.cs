using TalbeLio.Utility.UnitWork.Entity;
using System;
using System.ComponentModel.DataAnnotations;

namespace TalbeLio.Domain.Entity
{
    /// <summary>
    /// Miscellaneous request of an employee (No_Empleado) of a Tipo_Solicitud_Varias type.
    /// </summary>
    public class Solicitudes_Varias : EntityBase
    {
        [Key]
        public int Id_Solicitud { get; set; }
        public DateTime? Fecha { get; set; }
        public int? No_Empleado { get; set; }
        public int? Tipo_Solicitud { get; set; }
        public string Comentario { get; set; }
    }
}
