using TalbeLio.Domain.Entity;
using TalbeLio.Utility.UnitWork;
using System.Linq.Expressions;

namespace TalbeLio.Repository.Repo
{
    public class EncuestaFormularioRepo : Repository<Encuesta_Formulario>, IEncuestaFormulario
    {
        /// <summary>
        /// Each instance opens its own TalbeLioDb context; dispose it to release the context.
        /// </summary>
        public EncuestaFormularioRepo() 
        {
            contexto = new TalbeLioDb();
        }
    }
}
