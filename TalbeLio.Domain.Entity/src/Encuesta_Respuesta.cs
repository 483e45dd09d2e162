/*
 * One answer, stored as a nullable byte, with Id_Generacion, Id_Empleado and Id_Pregunta each
 * marked [Key].
 */
using TalbeLio.Utility.UnitWork.Entity;
using System.ComponentModel.DataAnnotations;

namespace TalbeLio.Domain.Entity
{
    public class Encuesta_Respuesta : EntityBase
    {
        [Key]
        public int Id_Generacion { get; set; }
        [Key]
        public int Id_Empleado { get; set; }
        [Key]
        public int Id_Pregunta { get; set; }
        public byte? Respuesta { get; set; }
    }
}
