using TalbeLio.Domain.Entity;
using TalbeLio.Utility.UnitWork;

namespace TalbeLio.Repository.Repo;

/// <summary>
/// Owns a new TalbeLioDb context per instance; VolanteConsulta disposes it with using.
/// </summary>
public class VolantePagoRepo: Repository<Volante_Pago>, IVolantePago
{
    public VolantePagoRepo()
    {
        contexto = new TalbeLioDb();
    }
}
