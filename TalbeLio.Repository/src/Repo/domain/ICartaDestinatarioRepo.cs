using TalbeLio.Domain.Entity;
using TalbeLio.Utility.UnitWork.Contract;

namespace TalbeLio.Repository.Repo.domain
{
    /// <summary>
    /// Repository contract over Destinatarios_Cartas_Certificacion.
    /// </summary>
    public interface ICartaDestinatarioRepo : IRepository<Destinatarios_Cartas_Certificacion>
    {
    }
}
