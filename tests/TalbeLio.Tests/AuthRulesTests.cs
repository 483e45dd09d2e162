/*
 * Tests the employee sign-in rules by calling EmpleadoAuth directly, without HTTP. Each test
 * starts from a cleared database holding one employee: id 7, cedula 001-7, password secret. It
 * then changes that row or a feature flag with raw SQL and checks the returned ValidationResponse.
 * The device tests also check the rows left in empleado_session.
 */
using TalbeLio.Domain.Entity;
using TalbeLio.Repository.use_case;
using TalbeLio.Utility;
using Xunit;

namespace TalbeLio.Tests
{
    /// <summary>
    /// The answers of EmpleadoAuth.Auth, and the device session it keeps.
    /// </summary>
    public class AuthRulesTests
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so the clear and seed run before every test
        /// and no session row carries over.
        /// </summary>
        public AuthRulesTests()
        {
            TestDb.Clear();
            Seed.Employee(7, "001-7", "secret");
        }

        /// <summary>
        /// Every call uses the seeded company and cedula 001-7; only the password, the device id
        /// (default tel-1) and ReplaceDevice vary.
        /// </summary>
        static ValidationResponse Auth(string password, string device = "tel-1", bool replace = false)
        {
            return new EmpleadoAuth().Auth(new AuthEmployeeRequest { EmpresaId = Seed.Company, EmpleadoCedula = "001-7", Password = password, DeviceId = device, ReplaceDevice = replace });
        }

        /// <summary>
        /// Writes a session row for company 1 and employee 7 directly, so a test can start with a
        /// device already holding the session.
        /// </summary>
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
            // The update has no WHERE clause, so it marks every employee row inactive, which after
            // the constructor means the seeded one.
            TestDb.Exec("UPDATE empleados SET estatus = 'I'");

            var answer = Auth("secret");

            Assert.False(answer.isValid);
            Assert.Equal(ValidationResponse.TYPE_STATUS, answer.type);
        }

        [Fact]
        public void PasswordSignInIsRefusedWhenSsoIsOn()
        {
            // With flag 33 on, the password path answers SSO_REQUIRED in the message instead of
            // checking the password.
            Seed.Flag(33, true);

            Assert.Equal("SSO_REQUIRED", Auth("secret").message);
        }

        [Fact]
        public void PasswordHashedWithEmployeeIdIsAccepted()
        {
            // The stored hash is built from the employee id as text plus the password clave, so
            // signing in with clave must match a hash tied to that id.
            TestDb.Exec("UPDATE empleados SET password = @p0", Encryption.fHashPassword("7", "clave"));

            Assert.True(Auth("clave").isValid);
        }

        [Fact]
        public void EmployeeWithoutBaseSalarySignsIn()
        {
            TestDb.Exec("UPDATE empleados SET salario_base = NULL");

            // Both Auth results are joined into one string: a NULL salario_base must still sign in
            // and come back as salario 0.
            Assert.Equal("True:0", $"{Auth("secret").isValid}:{Auth("secret").salario}");
        }

        [Fact]
        public void EmailSignInKeepsToTheRequestedCompany()
        {
            TestDb.Exec("UPDATE empleados SET e_mail = 'ana@example.com'");
            // A second employee with the same code 7 but in company 2; its email must not sign in
            // under the seeded company's request.
            TestDb.Exec("INSERT INTO empleados (numero_compania, codigo_empleado, cedula, estatus, e_mail) VALUES (2, 7, '002-7', 'A', 'luis@example.com')");
            // Cedula and password checks are off, so only the email and the requested company
            // decide the result.
            var request = new AuthEmployeeRequest { EmpresaId = Seed.Company, AuthWithCedula = false, RequirePasswordValidation = false, DeviceId = "tel-1" };

            Assert.False(new EmpleadoAuth().AuthByEmail("luis@example.com", request).isValid);
            Assert.True(new EmpleadoAuth().AuthByEmail("ana@example.com", request).isValid);
        }

        [Fact]
        public void SignInWithoutDeviceWorksAgainWithoutDeviceControl()
        {
            // Flag 34 is off here, so a missing device signs in twice in a row and then tel-2
            // signs in as well.
            Assert.True(Auth("secret", device: null).isValid);
            Assert.True(Auth("secret", device: null).isValid);
            Assert.True(Auth("secret", device: "tel-2").isValid);
            // A single session row holding tel-2 is expected, so each sign-in replaces the
            // previous session rather than adding one.
            Assert.Equal("1:tel-2", TestDb.Scalar("SELECT count(*) || ':' || max(deviceuid) FROM empleado_session"));
        }

        [Fact]
        public void AnotherDeviceIsRefusedUnderDeviceControl()
        {
            // Flag 34 turns device control on; with tel-1 already holding a session, tel-2 gets
            // TIENE_SESSION and the stored device stays tel-1.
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

            // With ReplaceDevice set, the same request succeeds and the session row moves to
            // tel-2.
            Assert.True(Auth("secret", "tel-2", replace: true).isValid);
            Assert.Equal("tel-2", TestDb.Scalar("SELECT deviceuid FROM empleado_session"));
        }
    }
}
