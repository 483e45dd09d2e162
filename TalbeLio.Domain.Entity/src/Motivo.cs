/*
 * A reason with code and text; Permisos, Licencias and Ausencias are nullable flags, so each can
 * be true, false or unset.
 */
using TalbeLio.Utility.UnitWork.Entity;

namespace TalbeLio.Domain.Entity
{
    public class Motivo : EntityBase
    {
        public int Codigo { get; set; }
        public string Descripcion { get; set; }
        public bool? Permisos { get; set; }
        public bool? Licencias { get; set; }
        public bool? Ausencias { get; set; }
    }
}
