/*
 * Stored push token per employee device, keyed by Id, with a TimeStamp; DeviceToken carries the
 * same fields without Id or the time.
 */
using TalbeLio.Utility.UnitWork.Entity;
using System;
using System.ComponentModel.DataAnnotations;

namespace TalbeLio.Domain.Entity
{
    public class Fcm_Token : EntityBase
    {
        [Key]
        public int Id { get; set; }
        public int IdCompania { get; set; }
        public long IdEmpleado { get; set; }
        public string Token { get; set; }
        public string DeviceUID { get; set; }
        public DateTime TimeStamp { get; set; }
    }
}
