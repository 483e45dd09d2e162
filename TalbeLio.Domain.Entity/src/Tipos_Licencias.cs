using TalbeLio.Utility.UnitWork.Entity;
using System.ComponentModel.DataAnnotations;

namespace TalbeLio.Domain.Entity
{
    /// <summary>
    /// Leave type, offered per internal company and pay type (Tipo_Asalariado).
    /// </summary>
    public class Tipos_Licencias : EntityBase
    {
        [Key]
        public int Codigo { get; set; }
        public string Descripcion { get; set; }
        public int? Compania { get; set; }
        public string Tipo_Asalariado { get; set; }
    }
}
