/*
 * Stored vacation request that, unlike SolicitudVacacionesView, records who decided it and when
 * (Usuario_Aprobacion, Fecha_Aprobacion). Both types use IdSolicitud as the key.
 */
using TalbeLio.Utility.UnitWork.Entity;
using System;
using System.ComponentModel.DataAnnotations;

namespace TalbeLio.Domain.Entity
{
    /// <summary>
    /// Vacation request; the supervisor approves it or cancels it (Estatus 5) with a reason.
    /// </summary>
    public class wSolicitud_Vacaciones : EntityBase
    {
        [Key]
        public int IdSolicitud { get; set; }
        public int? Codigo_Empleado { get; set; }
        public DateTime? Fecha_Inicio { get; set; }
        public DateTime? Fecha_Retorno { get; set; }
        public DateTime? Fecha_Reingreso { get; set; }
        public string ComentarioVacaciones { get; set; }
        public DateTime? Fecha_Registro { get; set; }
        /// <summary>
        /// Estatus takes the StatusSolicitude codes 1, 2 and 5.
        /// </summary>
        public int? Estatus { get; set; }
        public string Razon_Rechazo { get; set; }
        /// <summary>
        /// Both approval columns are nullable, so an undecided row can leave them empty.
        /// </summary>
        public DateTime? Fecha_Aprobacion { get; set; }
        public int? Usuario_Aprobacion { get; set; }
    }
}
