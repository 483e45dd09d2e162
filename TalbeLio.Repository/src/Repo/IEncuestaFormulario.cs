using TalbeLio.Domain.Entity;
using TalbeLio.Utility.UnitWork.Contract;

namespace TalbeLio.Repository.Repo
{
    /// <summary>
    /// Repository contract over Encuesta_Formulario.
    /// </summary>
    public interface IEncuestaFormulario : IRepository<Encuesta_Formulario>
    {
    }
}
