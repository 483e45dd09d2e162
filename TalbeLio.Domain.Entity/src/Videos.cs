using TalbeLio.Utility.UnitWork.Entity;
using System.ComponentModel.DataAnnotations;

namespace TalbeLio.Domain.Entity
{
    /// <summary>
    /// Video link of a company (Tipo_Codigo 1) or a position (Tipo_Codigo 2), keyed by both codes.
    /// </summary>
    public class Videos : EntityBase
    {
        [Key]
        public int Tipo_Codigo { get; set; }
        [Key]
        public int Codigo { get; set; }
        public string Video { get; set; }
    }
}
