/*
 * Leave row for reading that pairs the codes for reason, type, employee and approver with their
 * names as text.
 */
using TalbeLio.Utility.UnitWork.Entity;
using System;

namespace TalbeLio.Domain.Entity
{
    public class LicenciaView : EntityBase
    {
        /// <summary>
        /// Id and Id_Licencia are non-nullable ints, so both read 0 until set.
        /// </summary>
        public int Id { get; set; }
        public int Id_Licencia { get; set; }
        public int? MotivoId { get; set; }
        public int? TipoId { get; set; }
        public DateTime? Fecha_Desde { get; set; }
        public DateTime? Fecha_Hasta { get; set; }
        public DateTime? Fecha_Registro { get; set; }
        /// <summary>
        /// The return date is called Fecha_Retorno here, while the leave entity calls it
        /// Fecha_Reingreso.
        /// </summary>
        public DateTime? Fecha_Retorno { get; set; }
        public DateTime? Fecha_Aprobacion { get; set; }
        public string Observaciones { get; set; }
        public string Razon_Rechazo { get; set; }
        /// <summary>
        /// Usuario_Aprobacion is an int? here but a string in Empleado_Licencias_Web, so the two
        /// cannot be copied field for field.
        /// </summary>
        public int? Usuario_Aprobacion { get; set; }
        public int? Estatus { get; set; }
        public int? AprobacionPendiente { get; set; }
        public int? BaseCalculo { get; set; }
        public int? EmpleadoId { get; set; }
        public string MotivoDescription { get; set; }
        public string TipoDescripcion { get; set; }
        public string EmpleadoNombre { get; set; }
        public string UsuarioAprobacionNombre { get; set; }
        public string AprobacionPendienteNombre { get; set; }
    }
}
