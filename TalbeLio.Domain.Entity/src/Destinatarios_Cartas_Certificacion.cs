/*
 * Plain data entity, derived from EntityBase, pairing an integer identifier with a name string.
 */
using TalbeLio.Utility.UnitWork.Entity;

namespace TalbeLio.Domain.Entity
{
    public class Destinatarios_Cartas_Certificacion : EntityBase
    {
        public int Id_Destinatario { get; set; }
        public string Nombre_Destinatario { get; set; }
    }
}
