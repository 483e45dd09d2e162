using TalbeLio.Domain.Entity;
using TalbeLio.Utility.UnitWork;

namespace TalbeLio.Repository.Repo
{
    /// <summary>
    /// Each instance creates its own TalbeLioDb context, shared with no other repository.
    /// </summary>
    public class TipoSolicitudRepo: Repository<Tipo_Solicitud_Varias>, ITipoSolicitud
    {
        public TipoSolicitudRepo()
        {
            contexto = new TalbeLioDb();
        }
    }
}
