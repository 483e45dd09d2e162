/*
 * Repository over Definicion_Posicion entities, internal to this assembly; each instance creates
 * its own TalbeLioDb context.
 */
using TalbeLio.Domain.Entity;
using TalbeLio.Repository.Repo.domain;
using TalbeLio.Utility.UnitWork;
using System.Linq.Expressions;

namespace TalbeLio.Repository.Repo
{
    class DefinicionPosicionRepo : Repository<Definicion_Posicion>, IDefinicionPosicionRepo
    {
        public DefinicionPosicionRepo() 
        {
            contexto = new TalbeLioDb();
        }
    }
}
