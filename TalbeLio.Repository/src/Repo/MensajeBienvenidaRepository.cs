using TalbeLio.Domain.Entity;
using TalbeLio.Repository.Repo.domain;
using TalbeLio.Utility.UnitWork;

namespace TalbeLio.Repository.Repo
{
    /// <summary>
    /// Repository over MIA_Mensaje_Bienvenida_Autoservicio; each instance opens its own TalbeLioDb
    /// context.
    /// </summary>
    public class MensajeBienvenidaRepository: Repository<MIA_Mensaje_Bienvenida_Autoservicio>, IMensajeBienvenidaRepo
    {
        public MensajeBienvenidaRepository()
        {
            contexto = new TalbeLioDb();
        }
    }
}
