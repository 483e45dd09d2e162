/*
 * Carries the fields of a notification request: company, internal company, a list of long ids,
 * title, description, a numeric type and an employee id.
 */
using System.Collections.Generic;

namespace TorvoNor.Models
{
    public class NotificationRequest
    {
        public int IdCompania { get; set; }
        public int IdCompaniaInterna { get; set; }
        public List<long> ids { get; set; }
        public string Titulo { get; set; }
        public string Descripcion { get; set; }
        public int Tipo { get; set; }
        public long IdEmpleado { get; set; }
    }
}
