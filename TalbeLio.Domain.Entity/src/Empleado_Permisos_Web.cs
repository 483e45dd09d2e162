/*
 * Permission request filed online, built like Empleado_Licencias_Web but with no [Key] attribute,
 * with both Id and Id_Permiso, and with hour and day totals.
 */
using TalbeLio.Utility.UnitWork.Entity;
using System;

namespace TalbeLio.Domain.Entity
{
    public class Empleado_Permisos_Web : EntityBase
    {
        public int Id { get; set; }
        public int? Id_Permiso { get; set; }
        public string Empleado { get; set; }
        public string Motivo { get; set; }
        public DateTime? Fecha_Desde { get; set; }
        public DateTime? Fecha_Hasta { get; set; }
        public string Observaciones { get; set; }
        public string Registro_Transportado { get; set; }
        public int? base_calculo { get; set; }
        public DateTime? horadesde { get; set; }
        public DateTime? horahasta { get; set; }
        public string Razon_Rechazo { get; set; }
        public string Usuario_Aprobacion { get; set; }
        public DateTime? Fecha_Aprobacion { get; set; }
        public string Usuario_Aprobacion2 { get; set; }
        public DateTime? Fecha_Aprobacion2 { get; set; }
        public int? Estatus { get; set; }
        public int? AprobacionPendiente { get; set; }
        /// <summary>
        /// Total_Horas and Total_Dias are nullable doubles, so they allow fractions and either can
        /// be missing.
        /// </summary>
        public double? Total_Horas { get; set; }
        public double? Total_Dias { get; set; }
        /// <summary>
        /// Fecha_Retorno takes the place that Fecha_Reingreso has in the leave row.
        /// </summary>
        public DateTime? Fecha_Retorno { get; set; }
        public DateTime? Fecha_Registro { get; set; }
    }
}
