/*
 * Inserts the base rows other tests need into the test database through TestDb.Exec: employees of
 * company 1 with hashed passwords, feature flags and one row of general parameters. Tests call
 * these after TestDb.Clear.
 */
using TalbeLio.Utility;

namespace TalbeLio.Tests
{
    /// <summary>
    /// Rows that most jobs need: companies' employees, their parameters and feature flags.
    /// </summary>
    public static class Seed
    {
        /// <summary>
        /// The company number every seeded row uses, and the one tests sign in with.
        /// </summary>
        public const int Company = 1;

        /// <summary>
        /// The password is stored as Encryption.fHashPassword(cedula, password), so signing in
        /// needs the same cedula and plain password; Employee(7, "001-7") gives "Empleado 7" with
        /// "secret". A null supervisor or email becomes DBNull in TestDb.Exec.
        /// </summary>
        public static void Employee(long code, string cedula, string password = "secret", int? supervisor = null, string estatus = "A", string email = null)
        {
            TestDb.Exec(@"INSERT INTO empleados (numero_compania, codigo_empleado, cedula, password, empleado_nombre, estatus,
                          supervisor_codigo, compania_interna, salario_base, posicion_codigo, posicion_descripcion, e_mail)
                          VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p0, 1000, 10, 'Analista', @p7)",
                Company, code, cedula, Encryption.fHashPassword(cedula, password), "Empleado " + code, estatus, supervisor, email);
        }

        public static void Flag(int id, bool on)
        {
            // feature and descripcion both get "flag " + id; estado is 1 or 0.
            TestDb.Exec("INSERT INTO feature_flag (id, feature, descripcion, menu, estado) VALUES (@p0, @p1, @p1, 0, @p2)", id, "flag " + id, on ? 1L : 0L);
        }

        public static void Parametros(bool supervisorApruebaPermisos = true)
        {
            // Only supervisor_aprueba_permisos varies; every notification switch is on.
            TestDb.Exec(@"INSERT INTO parametros_generales (compania_codigo, utilizar_chat_rh, supervisor_aprueba_permisos, supervisor_aprueba_licencias,
                          enviaremail, enviarremitente, enviarsupervisor, enviarrrhh, emailrrhh)
                          VALUES (@p0, false, @p1, true, true, true, true, true, 'rrhh@example.com')", Company, supervisorApruebaPermisos);
        }
    }
}
