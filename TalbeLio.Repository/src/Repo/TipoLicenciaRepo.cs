/*
 * Repository for Tipos_Licencias rows; the constructor sets contexto to a new TalbeLioDb.
 */
using TalbeLio.Domain.Entity;
using TalbeLio.Utility.UnitWork;

namespace TalbeLio.Repository.Repo
{
    public class TipoLicenciaRepo : Repository<Tipos_Licencias>, ITipoLicencia
    {
        public TipoLicenciaRepo()
        {
            this.contexto = new TalbeLioDb();
        }
    }
}
