/*
 * Repository over LicenciaView records, behind ILicenciaRepo; each instance gets its own new
 * TalbeLioDb as contexto.
 */
using TalbeLio.Domain.Entity;
using TalbeLio.Repository.Repo.domain;
using TalbeLio.Utility.UnitWork;

namespace TalbeLio.Repository.Repo
{
    public class LicenciaRepository : Repository<LicenciaView>, ILicenciaRepo
    {
        public LicenciaRepository()
        {
            this.contexto = new TalbeLioDb();
        }
    }
}
