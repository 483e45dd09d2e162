/*
 * Repository for Politicas rows; its constructor gives each instance a new TalbeLioDb context.
 */
using TalbeLio.Domain.Entity;
using TalbeLio.Repository.Repo.domain;
using TalbeLio.Utility.UnitWork;

namespace TalbeLio.Repository.Repo
{
    public class PoliticaRepo : Repository<Politicas>, IPoliticasRepo
    {
        public PoliticaRepo()
        {
            this.contexto = new TalbeLioDb();
        }
    }
}
