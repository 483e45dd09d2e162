/*
 * Welcome message per company: text, plus an optional image in bytes with a document name and a
 * nullable IDFS.
 */
using TalbeLio.Utility.UnitWork.Entity;

namespace TalbeLio.Domain.Entity
{
    public class MIA_Mensaje_Bienvenida_Autoservicio : EntityBase
    {
        public int Numero_Compania { get; set; }
        public string Texto { get; set; }
        public int? IDFS { get; set; }
        public string Documento_Nombre { get; set; }
        public byte[] Imagen { get; set; }
    }
}
