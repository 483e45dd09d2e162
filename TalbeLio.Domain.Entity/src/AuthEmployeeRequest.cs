/*
 * Carries one employee sign-in request: the company, the employee by cedula or by id, a password,
 * the device identity, a ReplaceDevice flag and an AADToken.
 */
using TalbeLio.Utility.UnitWork.Entity;

namespace TalbeLio.Domain.Entity
{
    public class AuthEmployeeRequest
    {
        public int EmpresaId { get; set; }
        public string EmpleadoCedula { get; set; }
        public int? EmpleadoId { get; set; }
        public string Password { get; set; }
        /// <summary>
        /// Both flags start as true, so a caller that never sets them gets true.
        /// </summary>
        public bool AuthWithCedula { get; set; } = true;
        public bool RequirePasswordValidation { get; set; } = true;
        public string DeviceId { get; set; }
        public string DeviceName { get; set; }
        public bool ReplaceDevice { get; set; }
        public string AADToken { get; set; }
    }
}
