/*
 * Request kinds numbered from zero in declaration order; inserting or reordering members shifts
 * every later value.
 */
namespace TalbeLio.Repository.use_case.solicitudes;

public enum TipoSolicitudEnum
{
    PermisoSolicitud = 0,
    PermisoAprobacion,
    PermisoAnulacion,
    VacacionesSolicitud,
    VacacionesAprobacion,
    VacacionesAnulacion,
    VariosSolicitud,
    LicenciaSolicitud,
    LicenciaAprobacion,
    LicenciaAnulacion
}
