namespace TalbeLio.Repository.use_case.solicitudes;

/// <summary>
/// Permission status codes; only the cancellation code (5) is named.
/// </summary>
public enum PermisosStatusEnum
{
    Anulacion = 5
}
