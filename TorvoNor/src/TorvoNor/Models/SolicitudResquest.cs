/*
 * Holds an employee id, a request type code, a comment and a company id, without validation.
 */
using System.Web;
using System.Web.Http;

namespace TorvoNor.Models
{
    public class SolicitudResquest
    {
        public int empleadoId { get; set; }
        public int tipoSolicitud { get; set; }
        public string comentario { get; set; }
        public int companyId { get; set; }

    }
}
