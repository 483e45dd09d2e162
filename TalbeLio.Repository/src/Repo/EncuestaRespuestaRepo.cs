using TalbeLio.Domain.Entity;
using TalbeLio.Utility.UnitWork;
using System.Linq.Expressions;

namespace TalbeLio.Repository.Repo
{
    public class EncuestaRespuestaRepo : Repository<Encuesta_Respuesta>, IEncuestaRespuesta
    {
        /// <summary>
        /// Each instance opens its own TalbeLioDb context; dispose it to release the context.
        /// </summary>
        public EncuestaRespuestaRepo() 
        {
            contexto = new TalbeLioDb();
        }
    }
}
