using TalbeLio.Domain.Entity;
using TalbeLio.Utility.UnitWork.Contract;

namespace TalbeLio.Repository.Repo.domain
{
    /// <summary>
    /// Repository contract over Definicion_Posicion.
    /// </summary>
    public interface IDefinicionPosicionRepo : IRepository<Definicion_Posicion>
    {
    }
}
