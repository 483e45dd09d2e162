/*
 * Log record entity based on EntityBase; every column except the integer key accepts null.
 */
using TalbeLio.Utility.UnitWork.Entity;
using System;
using System.ComponentModel.DataAnnotations;

namespace TalbeLio.Domain.Entity
{
    public class Logs_cartas_empleo : EntityBase
    {
        /// <summary>
        /// KeyAttribute marks Id_Carta as the primary key for mappers that read data annotations.
        /// </summary>
        [Key]
        public int Id_Carta { get; set; }
        public DateTime? Fecha { get; set; }
        public int? User_Id { get; set; }
        public string IP { get; set; }
        public string Dirigido_A { get; set; }
        public string Codigo_Verificacion_Carta { get; set; }
        public int? Carta_Id_Solrodor { get; set; }
    }
}
