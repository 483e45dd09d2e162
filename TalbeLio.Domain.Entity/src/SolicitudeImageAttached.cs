using System;

namespace TalbeLio.Domain.Entity
{
    /// <summary>
    /// Image attached to a request. Image holds the file as base64.
    /// </summary>
    public class SolicitudeImageAttached
    {
        public DateTime Fecha { get; set; }
        public string Image { get; set; }
        public string Nombre { get; set; }
    }
}
