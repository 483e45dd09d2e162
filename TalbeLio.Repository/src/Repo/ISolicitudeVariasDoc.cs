using TalbeLio.Domain.Entity;
using TalbeLio.Utility.UnitWork.Contract;

namespace TalbeLio.Repository.Repo
{
    /// <summary>
    /// Repository contract over Solicitudes_Varias_Web_Docs.
    /// </summary>
    public interface ISolicitudeVariasDoc : IRepository<Solicitudes_Varias_Web_Docs>
    {
    }
}
