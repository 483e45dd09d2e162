using TalbeLio.Utility.UnitWork.Entity;
using System;
using System.ComponentModel.DataAnnotations;

namespace TalbeLio.Domain.Entity
{
    /// <summary>
    /// Company policy with its PDF. Each Audiencia* field is a comma list of codes; null or empty
    /// means everyone.
    /// </summary>
    public class Politicas : EntityBase
    {
        [Key]
        public int Codigo { get; set; }
        public string Titulo { get; set; }
        public DateTime? Fecha_Registro { get; set; }
        public byte[] ArchivoPDF { get; set; }
        public bool Activo { get; set; }
        public string AudienciaCompania { get; set; }
        public string AudienciaTipoEmpleado { get; set; }
        public string AudienciaClaseEmpleado { get; set; }
        public string AudienciaPosicion { get; set; }
        public bool? SoloSupervisor { get; set; }
    }
}
