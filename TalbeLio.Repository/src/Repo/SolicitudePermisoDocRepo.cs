/*
 * Repository for Empleado_Permisos_Web_Docs rows, implementing ISolicitudePermisoDoc; each
 * instance gets its own new TalbeLioDb.
 */
using TalbeLio.Domain.Entity;
using TalbeLio.Utility.UnitWork;

namespace TalbeLio.Repository.Repo
{

    public class SolicitudePermisoDocRepo : Repository<Empleado_Permisos_Web_Docs>, ISolicitudePermisoDoc
    {
        public SolicitudePermisoDocRepo()
        {
            this.contexto = new TalbeLioDb();
        }
    }
}
