/*
 * Stored chat row with an employee message and its reply, keyed by Id through [Key] and derived
 * from EntityBase.
 */
using TalbeLio.Utility.UnitWork.Entity;
using System;
using System.ComponentModel.DataAnnotations;

namespace TalbeLio.Domain.Entity
{
    public class Chats_Autoservicio : EntityBase
    {
        [Key]
        public int Id { get; set; }
        public DateTime? Fecha_Hora { get; set; }
        public int? Id_Empleado { get; set; }
        public string Mensaje_Empleado { get; set; }
        public string Respuesta_RRHH { get; set; }
        public string Via { get; set; }
        public DateTime? Fecha_Hora_RRHH { get; set; }
        /// <summary>
        /// Estatus is a plain bool and defaults to false, while Respuesta_Leida is nullable and can
        /// stay null.
        /// </summary>
        public bool Estatus { get; set; }
        public int? Id_Autoservicio { get; set; }
        public bool? Respuesta_Leida { get; set; }
        public int? Personal_Respuesta { get; set; }
    }
}
