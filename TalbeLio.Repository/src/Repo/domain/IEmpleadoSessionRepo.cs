using TalbeLio.Domain.Entity;
using TalbeLio.Utility.UnitWork.Contract;

namespace TalbeLio.Repository.Repo.domain
{
    /// <summary>
    /// Repository contract over Empleado_Session.
    /// </summary>
    public interface IEmpleadoSessionRepo : IRepository<Empleado_Session>
    {
    }
}
