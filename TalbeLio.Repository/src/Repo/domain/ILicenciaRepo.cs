using TalbeLio.Domain.Entity;
using TalbeLio.Utility.UnitWork.Contract;

namespace TalbeLio.Repository.Repo.domain
{
    /// <summary>
    /// Repository contract over LicenciaView.
    /// </summary>
    public interface ILicenciaRepo : IRepository<LicenciaView>
    {
    }
}
