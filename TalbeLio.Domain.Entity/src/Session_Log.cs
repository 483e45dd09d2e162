using TalbeLio.Utility.UnitWork.Entity;
using System;
using System.ComponentModel.DataAnnotations;

namespace TalbeLio.Domain.Entity
{
    /// <summary>
    /// One sign-in of an employee. IdEmpleado may be null.
    /// </summary>
    public class Session_Log : EntityBase
    {
        [Key]
        public int Id { get; set; }
        public int IdCompania { get; set; }
        public long? IdEmpleado { get; set; }
        public string CedulaEmpleado { get; set; }
        public DateTime Fecha { get; set; }
    }
}
