/*
 * Named feature with a description, keyed by Id; Menu and Estado are longs, not bools, so they can
 * hold more than on and off.
 */
using TalbeLio.Utility.UnitWork.Entity;
using System.ComponentModel.DataAnnotations;

namespace TalbeLio.Domain.Entity
{
    public class Feature_Flag : EntityBase
    {
        [Key]
        public int Id { get; set; }
        public string Feature { get; set; }
        public string Descripcion { get; set; }
        public long Menu { get; set; }
        public long Estado { get; set; }
    }
}
