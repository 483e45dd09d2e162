using TalbeLio.Domain.Entity;
using TalbeLio.Repository.use_case;
using TalbeLio.Utility;
using Xunit;

namespace TalbeLio.Tests
{
    /// <summary>
    /// Job 2: the answers of EmpleadoAuth.Auth, and the device session it keeps.
    /// </summary>
    public class AuthRulesTests
    {
        public AuthRulesTests()
        {
            TestDb.Clear();
            Seed.Employee(7, "001-7", "secret");
        }

        static ValidationResponse Auth(string password, string device = "tel-1", bool replace = false)
        {
            return new EmpleadoAuth().Auth(new AuthEmployeeRequest { EmpresaId = Seed.Company, EmpleadoCedula = "001-7", Password = password, DeviceId = device, ReplaceDevice = replace });
        }

        static void Sesion(string device)
        {
            TestDb.Exec("INSERT INTO empleado_session (companyid, empleadoid, deviceuid, date, devicename) VALUES (1, 7, @p0, now(), 'movil')", device);
        }

        [Fact]
        public void WrongPasswordIsRefused()
        {
            var answer = Auth("wrong");

            Assert.False(answer.isValid);
            Assert.Equal("Contraseña inválida.", answer.message);
        }

        [Fact]
        public void InactiveEmployeeIsRefused()
        {
            TestDb.Exec("UPDATE empleados SET estatus = 'I'");

            var answer = Auth("secret");

            Assert.False(answer.isValid);
            Assert.Equal(ValidationResponse.TYPE_STATUS, answer.type);
        }

        [Fact]
        public void PasswordSignInIsRefusedWhenSsoIsOn()
        {
            Seed.Flag(33, true);

            Assert.Equal("SSO_REQUIRED", Auth("secret").message);
        }

        [Fact]
        public void PasswordHashedWithEmployeeIdIsAccepted()
        {
            TestDb.Exec("UPDATE empleados SET password = @p0", Encryption.fHashPassword("7", "clave"));

            Assert.True(Auth("clave").isValid);
        }

        [Fact]
        public void AnotherDeviceIsRefusedUnderDeviceControl()
        {
            Seed.Flag(34, true);
            Sesion("tel-1");

            Assert.Equal("TIENE_SESSION", Auth("secret", "tel-2").message);
            Assert.Equal("tel-1", TestDb.Scalar("SELECT deviceuid FROM empleado_session"));
        }

        [Fact]
        public void ReplaceDeviceTakesOverTheSession()
        {
            Seed.Flag(34, true);
            Sesion("tel-1");

            Assert.True(Auth("secret", "tel-2", replace: true).isValid);
            Assert.Equal("tel-2", TestDb.Scalar("SELECT deviceuid FROM empleado_session"));
        }
    }
}
