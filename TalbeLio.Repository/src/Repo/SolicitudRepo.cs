using System.Collections.Generic;
using System.Linq;
using TalbeLio.Domain.Entity;
using TalbeLio.Utility.UnitWork;

namespace TalbeLio.Repository.Repo
{
    /// <summary>
    /// Miscellaneous requests, read with the description of their type. Each instance opens its
    /// own TalbeLioDb context.
    /// </summary>
    public class SolicitudRepo : Repository<Solicitudes_Varias>
    {
        public SolicitudRepo()
        {
            contexto = new TalbeLioDb();
        }

        /// <summary>
        /// The employee's requests, newest first.
        /// </summary>
        public List<SolicitudesResponse> getAll(int empleadoId)
        {
            return Responses().Where(x => x.No_Empleado == empleadoId).OrderByDescending(x => x.Id_Solicitud).ToList();
        }

        /// <summary>
        /// Id of the employee's newest request of this type, or 0 when there is none.
        /// </summary>
        public int GetLastIdByEmployee(int empleadoId, int tipoSolicitud)
        {
            return ((TalbeLioDb)contexto).Solicitudes_Varias
                .Where(x => x.No_Empleado == empleadoId && x.Tipo_Solicitud == tipoSolicitud)
                .Max(x => (int?)x.Id_Solicitud) ?? 0;
        }

        /// <summary>
        /// Null when the id does not exist.
        /// </summary>
        public SolicitudesResponse GetById(int id)
        {
            return Responses().FirstOrDefault(x => x.Id_Solicitud == id);
        }

        private IQueryable<SolicitudesResponse> Responses()
        {
            TalbeLioDb ctx = (TalbeLioDb)contexto;
            return from s in ctx.Solicitudes_Varias
                   join t in ctx.Tipo_Solicitud_Varias on s.Tipo_Solicitud equals (int?)t.Codigo into tipos
                   from t in tipos.DefaultIfEmpty()
                   select new SolicitudesResponse
                   {
                       Id_Solicitud = s.Id_Solicitud,
                       Fecha = s.Fecha,
                       No_Empleado = s.No_Empleado,
                       Tipo_Solicitud = s.Tipo_Solicitud,
                       Desc_Solicitud = t.Descripcion,
                       Comentario = s.Comentario
                   };
        }
    }
}
