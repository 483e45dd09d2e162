/*
 * Repository for Empleado_Licencias_Web_Docs rows, implementing ISolicitudeLicenciaDoc; each
 * instance gets its own new TalbeLioDb.
 */
using TalbeLio.Domain.Entity;
using TalbeLio.Utility.UnitWork;

namespace TalbeLio.Repository.Repo
{
    public class SolicitudeLicenciaDocRepo : Repository<Empleado_Licencias_Web_Docs>, ISolicitudeLicenciaDoc
    {
        public SolicitudeLicenciaDocRepo()
        {
            this.contexto = new TalbeLioDb();
        }
    }
}
