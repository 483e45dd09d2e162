/*
 * Code and description only, the part of Motivo without its flags.
 */
namespace TalbeLio.Domain.Entity
{
    public class MotivoResponse
    {
        public int Codigo { get; set; }
        public string Descripcion { get; set; }
    }
}
