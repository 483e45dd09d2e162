using System;

namespace TalbeLio.Domain.Entity
{
    /// <summary>
    /// Miscellaneous request with the description of its type.
    /// </summary>
    public class SolicitudesResponse
    {
        public int Id_Solicitud { get; set; }
        public DateTime? Fecha { get; set; }
        public int? No_Empleado { get; set; }
        public int? Tipo_Solicitud { get; set; }
        public string Desc_Solicitud { get; set; }
        public string Comentario { get; set; }
    }
}
