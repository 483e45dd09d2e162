using TalbeLio.Domain.Entity;
using TalbeLio.Utility.UnitWork.Contract;

namespace TalbeLio.Repository.Repo.domain
{
    /// <summary>
    /// Repository contract over MIA_Mensaje_Bienvenida_Autoservicio.
    /// </summary>
    public interface IMensajeBienvenidaRepo : IRepository<MIA_Mensaje_Bienvenida_Autoservicio>
    {
    }
}
