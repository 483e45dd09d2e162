/*
 * Returns all request types from TipoSolicitudRepo by casting the repository's GetList result to a
 * List. Any failure, including a cast that does not hold, is rethrown as DomainException.
 */
using System;
using TalbeLio.Domain.Entity;
using TalbeLio.Repository.Repo;
using TalbeLio.Utility.CustomException;
using System.Collections.Generic;
using TalbeLio.Repository.use_case.solicitudes;

namespace TalbeLio.Repository.use_case
{
    public class TipoSolicitud
    {
        public List<Tipo_Solicitud_Varias> getAll()
        {
            try
            {
                using (TipoSolicitudRepo repo = new TipoSolicitudRepo())
                {
                    return (List<Tipo_Solicitud_Varias>)repo.GetList();
                }
            }
            catch(Exception e)
            {
                throw new DomainException(e);
            }
        }
    }
}
