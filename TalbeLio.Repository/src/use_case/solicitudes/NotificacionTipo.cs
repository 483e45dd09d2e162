/*
 * Notification channel choices; None is zero, and later members count up by one.
 */
namespace TalbeLio.Repository.use_case.Solicitudes;

public enum NotificacionTipo
{
    None=0,
    Email,
    Push,
    EmailAndPush
}
