/*
 * Row shape for the supervisor approval list. It shares IdSolicitud and the request columns with
 * wSolicitud_Vacaciones, but it carries Supervisor instead of the approval date and user.
 */
using TalbeLio.Utility.UnitWork.Entity;
using System;
using System.ComponentModel.DataAnnotations;

namespace TalbeLio.Domain.Entity
{
    /// <summary>
    /// Vacation request with the employee's supervisor, for the supervisor's approval list.
    /// </summary>
    public class SolicitudVacacionesView : EntityBase
    {
        [Key]
        public int IdSolicitud { get; set; }
        public int? Codigo_Empleado { get; set; }
        public int? Supervisor { get; set; }
        public DateTime? Fecha_Inicio { get; set; }
        public DateTime? Fecha_Retorno { get; set; }
        public DateTime? Fecha_Reingreso { get; set; }
        public string ComentarioVacaciones { get; set; }
        public DateTime? Fecha_Registro { get; set; }
        /// <summary>
        /// Estatus uses the StatusSolicitude codes 1, 2 and 5.
        /// </summary>
        public int? Estatus { get; set; }
        public string Razon_Rechazo { get; set; }
    }
}
