using TalbeLio.Domain.Entity;
using TalbeLio.Utility.UnitWork.Contract;

namespace TalbeLio.Repository.Repo
{
    /// <summary>
    /// Repository contract over SolicitudVacacionesView.
    /// </summary>
    public interface ISolicitudVacacionesRepo : IRepository<SolicitudVacacionesView>
    {
    }
}
