/*
 * Holds the inputs of one letter request. DestinoId is nullable, so a request may carry no
 * destination id.
 */
namespace TalbeLio.Repository.use_case.certificado.Carta
{
    public class CartaRequest
    {
        public int EmpleadoId { set; get; }
        public string SalarioTipo { set; get; }
        public int? DestinoId { set; get; }
        public string DestinoNombre { set; get; }
        public string Idioma { set; get; }
        public string DeviceIp { set; get; }
        public string Direccion { set; get; }
    }
}
