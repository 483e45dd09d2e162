/*
 * Records which device an employee in a company signed in on, and when; only CompanyId carries
 * [Key].
 */
using TalbeLio.Utility.UnitWork.Entity;
using System;
using System.ComponentModel.DataAnnotations;

namespace TalbeLio.Domain.Entity
{
    public class Empleado_Session : EntityBase
    {
        [Key]
        public int CompanyId { get; set; }
        public int EmpleadoId { get; set; }
        public string DeviceUID { get; set; }
        public DateTime Date { get; set; }
        public string DeviceName { get; set; }
    }
}
