/*
 * Repository for Solicitudes_Varias_Web_Docs rows, implementing ISolicitudeVariasDoc; each
 * instance gets its own new TalbeLioDb.
 */
using TalbeLio.Domain.Entity;
using TalbeLio.Utility.UnitWork;

namespace TalbeLio.Repository.Repo
{
    public class SolicitudeVariasDocRepo : Repository<Solicitudes_Varias_Web_Docs>, ISolicitudeVariasDoc
    {

        public SolicitudeVariasDocRepo()
        {
            this.contexto = new TalbeLioDb();
        }

    }
}
