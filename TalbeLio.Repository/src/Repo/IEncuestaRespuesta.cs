using TalbeLio.Domain.Entity;
using TalbeLio.Utility.UnitWork.Contract;

namespace TalbeLio.Repository.Repo
{
    /// <summary>
    /// Repository contract over Encuesta_Respuesta.
    /// </summary>
    public interface IEncuestaRespuesta : IRepository<Encuesta_Respuesta>
    {
    }
}
