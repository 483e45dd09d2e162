namespace TalbeLio.Repository.use_case.solicitudes;

/// <summary>
/// Request status codes as stored in Estatus. Rechazado (5) is the cancellation code.
/// </summary>
public enum StatusSolicitude
{
    Pendiente = 1,
    Aprobado = 2,
    Rechazado = 5
}
