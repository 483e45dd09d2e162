/*
 * Maps one permission list row for the data context. Every column except the key is nullable, so a
 * row whose joined parts are missing still loads into this type. SolicitudePermisoResponse repeats
 * these fields with the same names and types and adds HasFiles.
 */
using TalbeLio.Utility.UnitWork.Entity;
using System;
using System.ComponentModel.DataAnnotations;

namespace TalbeLio.Domain.Entity
{
    /// <summary>
    /// Joined permission row for lists, with the motivo, employee and approver names resolved.
    /// </summary>
    public class PermisosView : EntityBase
    {
        /// <summary>
        /// The key is the lower-case id; Id_Permiso is a separate nullable column.
        /// </summary>
        [Key]
        public int id { get; set; }
        public int? Id_Permiso { get; set; }
        public int? MotivoId { get; set; }
        public DateTime? Fecha_Desde { get; set; }
        public DateTime? Fecha_Hasta { get; set; }
        public DateTime? Fecha_Registro { get; set; }
        public DateTime? Fecha_Retorno { get; set; }
        public DateTime? Fecha_Aprobacion { get; set; }
        public string Observaciones { get; set; }
        public string Razon_Rechazo { get; set; }
        public int? Usuario_Aprobacion { get; set; }
        /// <summary>
        /// Estatus holds a status code, and PermisosStatusEnum names 5 as the cancellation code.
        /// </summary>
        public int? Estatus { get; set; }
        public int? AprobacionPendiente { get; set; }
        public int? BaseCalculo { get; set; }
        public int? EmpleadoId { get; set; }
        public string MotivoDescription { get; set; }
        public string EmpleadoNombre { get; set; }
        public string UsuarioAprobacionNombre { get; set; }
        public string AprobacionPendienteNombre { get; set; }
    }
}
