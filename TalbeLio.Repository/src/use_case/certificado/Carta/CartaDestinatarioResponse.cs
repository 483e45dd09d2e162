/*
 * Carries one letter recipient's id and name, as built by CartaDestinatarios.GetAll.
 */
namespace TalbeLio.Repository.use_case.certificado.Carta
{
    public class CartaDestinatarioResponse
    {
        public int Id { set; get; }
        public string Nombre { set; get; }
    }
}
