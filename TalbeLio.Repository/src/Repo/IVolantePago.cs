using TalbeLio.Domain.Entity;
using TalbeLio.Utility.UnitWork.Contract;

namespace TalbeLio.Repository.Repo
{
    /// <summary>
    /// Repository contract over Volante_Pago.
    /// </summary>
    public interface IVolantePago : IRepository<Volante_Pago>
    {
    }
}
