using TalbeLio.Domain.Entity;
using TalbeLio.Utility.UnitWork.Contract;

namespace TalbeLio.Repository.Repo
{
    /// <summary>
    /// Repository contract over Empleados.
    /// </summary>
    public interface IEmpleado : IRepository<Empleados>
    {
    }
}
