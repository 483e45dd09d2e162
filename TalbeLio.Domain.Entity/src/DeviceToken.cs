/*
 * Ties a device id and a token to one employee in a company.
 */
namespace TalbeLio.Domain.Entity
{
    public class DeviceToken
    {
        public int IdCompania { get; set; }
        public long IdEmpleado { get; set; }
        public string Token { get; set; }
        public string DeviceId { get; set; }
    }
}
