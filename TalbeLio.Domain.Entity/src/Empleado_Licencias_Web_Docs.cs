/*
 * Document attached to a leave request, stored as bytes in Foto and linked through the nullable
 * Codigo_Licencia and Codigo_Licencia_SOLRODOR.
 */
using TalbeLio.Utility.UnitWork.Entity;
using System;
using System.ComponentModel.DataAnnotations;

namespace TalbeLio.Domain.Entity
{
    public class Empleado_Licencias_Web_Docs : EntityBase
    {
        [Key]
        public int Codigo_Documento { get; set; }
        public int? Codigo_Licencia { get; set; }
        public string Nombre { get; set; }
        public DateTime? Fecha { get; set; }
        public byte[] Foto { get; set; }
        public int? Codigo_Licencia_SOLRODOR { get; set; }
    }
}
