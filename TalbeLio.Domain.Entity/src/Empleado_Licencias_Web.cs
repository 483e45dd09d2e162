/*
 * Holds a leave request as filed online, with its dates and hours, free-text fields and two
 * approval records.
 */
using TalbeLio.Utility.UnitWork.Entity;
using System;
using System.ComponentModel.DataAnnotations;

namespace TalbeLio.Domain.Entity
{
    /// <summary>
    /// Leave request made through the web or mobile channel. Id_Licencia is its own key, while
    /// Id_Licencia_SOLRODOR links it to the payroll-side record.
    /// </summary>
    public class Empleado_Licencias_Web : EntityBase
    {
        /// <summary>
        /// Key of this row; Id_Licencia_SOLRODOR is a separate non-nullable int, so it reads 0
        /// until it is set.
        /// </summary>
        [Key]
        public int Id_Licencia { get; set; }
        public string Empleado { get; set; }
        public string Motivo { get; set; }
        public int? Codigo_tipo_Licencia { get; set; }
        public DateTime? Fecha_Desde { get; set; }
        public DateTime? Fecha_Hasta { get; set; }
        public string Observaciones { get; set; }
        public string Registro_Transportado { get; set; }
        public int? base_calculo { get; set; }
        /// <summary>
        /// horadesde and horahasta are DateTimes kept apart from Fecha_Desde and Fecha_Hasta, so
        /// hours and days live in separate fields.
        /// </summary>
        public DateTime? horadesde { get; set; }
        public DateTime? horahasta { get; set; }
        public string Razon_Rechazo { get; set; }
        /// <summary>
        /// Approval is recorded twice, as Usuario_Aprobacion with Fecha_Aprobacion and as
        /// Usuario_Aprobacion2 with Fecha_Aprobacion2; AprobacionPendiente is an int, not a flag.
        /// </summary>
        public string Usuario_Aprobacion { get; set; }
        public DateTime? Fecha_Aprobacion { get; set; }
        public string Usuario_Aprobacion2 { get; set; }
        public DateTime? Fecha_Aprobacion2 { get; set; }
        public int? Estatus { get; set; }
        public int? AprobacionPendiente { get; set; }
        public string Disfrute_sueldo { get; set; }
        public DateTime? Fecha_Registro { get; set; }
        public DateTime? Fecha_Reingreso { get; set; }
        public int Id_Licencia_SOLRODOR { get; set; }
        public string Origen { get; set; }
    }
}
