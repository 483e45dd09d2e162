/*
 * Repository for Parametros_Generales, read by GetEmail and the letter generator; each instance
 * gets a new TalbeLioDb.
 */
using TalbeLio.Domain.Entity;
using TalbeLio.Repository.Repo.domain;
using TalbeLio.Utility.UnitWork;

namespace TalbeLio.Repository.Repo
{
    public class ParametroGeneralesRepo : Repository<Parametros_Generales>, IParametroGeneralesRepo
    {
        public ParametroGeneralesRepo()
        {
            this.contexto = new TalbeLioDb();
        }
    }
}
