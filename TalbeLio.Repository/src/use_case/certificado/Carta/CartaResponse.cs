/*
 * Returns a letter's id and reference together with its PDF as raw bytes.
 */
namespace TalbeLio.Repository.use_case.certificado.Carta
{
    public class CartaResponse
    {
        public int CartaId { get; set; }
        public string CartaRefencia { get; set; }
        public byte[] CartaPDF { get; set; }
    }
}
