/*
 * One dependent of an employee, linked by Codigo_Empleado and numbered by ID, with an optional
 * birth date.
 */
using TalbeLio.Utility.UnitWork.Entity;
using System;

namespace TalbeLio.Domain.Entity
{
    public class Empleado_Dependientes : EntityBase
    {
        public int Codigo_Empleado { get; set; }
        public int ID { get; set; }
        public string Nombre { get; set; }
        public DateTime? Fecha_Nacimiento { get; set; }
        public string Parentesco { get; set; }
        public string Genero { get; set; }
        /// <summary>
        /// IncluirEnPBS is a nullable byte, not a bool.
        /// </summary>
        public byte? IncluirEnPBS { get; set; }
    }
}
