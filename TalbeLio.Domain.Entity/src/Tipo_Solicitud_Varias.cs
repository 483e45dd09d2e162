using TalbeLio.Utility.UnitWork.Entity;
using System.ComponentModel.DataAnnotations;

namespace TalbeLio.Domain.Entity
{
    /// <summary>
    /// Type of miscellaneous request. Flujo_Aprobacion sends the request to the supervisor.
    /// </summary>
    public class Tipo_Solicitud_Varias : EntityBase
    {
        [Key]
        public int Codigo { get; set; }
        public string Descripcion { get; set; }
        public bool? Flujo_Aprobacion { get; set; }
    }
}
