/*
 * Chat row for display that holds the date and time twice: as Fecha and Hora strings, and as the
 * nullable DateTime Fecha_Hora.
 */
using TalbeLio.Utility.UnitWork.Entity;
using System;

namespace TalbeLio.Domain.Entity
{
    public class ChatView : EntityBase
    {
        public int Id { get; set; }
        public string Fecha { get; set; }
        public string Hora { get; set; }
        public string Mensaje { get; set; }
        public string TipoMensaje { get; set; }
        public int? Id_Empleado { get; set; }
        public DateTime? Fecha_Hora { get; set; }
        public int Respondido { get; set; }
    }
}
