using TalbeLio.Domain.Entity;
using TalbeLio.Utility.UnitWork.Contract;

namespace TalbeLio.Repository.Repo
{
    /// <summary>
    /// Repository contract over Empleado_Dependientes.
    /// </summary>
    public interface IDependentRepo : IRepository<Empleado_Dependientes>
    {
    }
}
