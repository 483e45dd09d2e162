/*
 * Unlike SolicitudePermisoResponse, it carries a leave type (TipoId, TypeDescription), lacks
 * BaseCalculo, and its two ids are non-nullable ints.
 */
using System;

namespace TalbeLio.Domain.Entity
{
    /// <summary>
    /// LicenciaView row for the app, with HasFiles when the leave has attachments.
    /// </summary>
    public class SolicitudeLicenciaResponse
    {
        /// <summary>
        /// Id and Id_Licencia are plain ints, so each reads as 0 when never set.
        /// </summary>
        public int Id { get; set; }
        public int Id_Licencia { get; set; }
        public int? MotivoId { get; set; }
        public int? TipoId { get; set; }
        public DateTime? Fecha_Desde { get; set; }
        public DateTime? Fecha_Hasta { get; set; }
        public DateTime? Fecha_Registro { get; set; }
        public DateTime? Fecha_Retorno { get; set; }
        public DateTime? Fecha_Aprobacion { get; set; }
        public string Observaciones { get; set; }
        public string Razon_Rechazo { get; set; }
        public int? Usuario_Aprobacion { get; set; }
        public int? Estatus { get; set; }
        public int? AprobacionPendiente { get; set; }
        public int? EmpleadoId { get; set; }
        public string MotivoDescription { get; set; }
        /// <summary>
        /// TypeDescription pairs with TipoId the way MotivoDescription pairs with MotivoId.
        /// </summary>
        public string TypeDescription { get; set; }
        public string EmpleadoNombre { get; set; }
        public string UsuarioAprobacionNombre { get; set; }
        public string AprobacionPendienteNombre { get; set; }
        /// <summary>
        /// HasFiles is non-nullable and defaults to false, so a response built without checking
        /// attachments reports none.
        /// </summary>
        public bool HasFiles { get; set; }
    }
}
