using TalbeLio.Domain.Entity;
using TalbeLio.Utility.UnitWork.Contract;

namespace TalbeLio.Repository.Repo
{
    /// <summary>
    /// Repository contract over PermisosView.
    /// </summary>
    public interface IPermisoRepo : IRepository<PermisosView>
    {
    }
}
