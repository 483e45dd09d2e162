using TalbeLio.Domain.Entity;
using TalbeLio.Repository.Repo.domain;
using TalbeLio.Utility.UnitWork;

namespace TalbeLio.Repository.Repo
{
    /// <summary>
    /// Repository over Parametros_Generales; each instance opens its own TalbeLioDb context.
    /// </summary>
    public class ParametrosPosicionRepo:Repository<Parametros_Generales>, IParametrosPosicionRepo
    {
        public ParametrosPosicionRepo() 
        {
            contexto = new TalbeLioDb();
        }
    }
}
