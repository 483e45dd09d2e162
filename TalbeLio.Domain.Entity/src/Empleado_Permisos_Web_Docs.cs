/*
 * Attachment for a permission request, stored as bytes in Foto. Fecha and both permission codes
 * are non-nullable, so they default to DateTime.MinValue and 0.
 */
using TalbeLio.Utility.UnitWork.Entity;
using System;
using System.ComponentModel.DataAnnotations;

namespace TalbeLio.Domain.Entity
{
    public class Empleado_Permisos_Web_Docs : EntityBase
    {
        [Key]
        public int Codigo_Documento { get; set; }
        public int Codigo_Permiso { get; set; }
        public string Nombre { get; set; }
        public DateTime Fecha { get; set; }
        public byte[] Foto { get; set; }
        public int Codigo_Permiso_SOLRODOR { get; set; }
    }
}
