/*
 * One row per question of a generated survey. ID_Generacion and Id_Pregunta are non-nullable,
 * while the survey id, description, date, state and question order are optional.
 */
using TalbeLio.Utility.UnitWork.Entity;
using System;
using System.ComponentModel.DataAnnotations;

namespace TalbeLio.Domain.Entity
{
    public class Encuesta_Formulario : EntityBase
    {
        public int ID_Generacion { get; set; }
        public int? ID_Encuesta { get; set; }
        public string Descripcion_Encuesta { get; set; }
        public DateTime? Fecha_Generacion { get; set; }
        public bool? Estado { get; set; }
        public int Id_Pregunta { get; set; }
        public string Descripcion_Pregunta { get; set; }
        public byte? Orden_Pregunta { get; set; }
    }
}
