/*
 * Calls PermisoUseCase and LicenciaUseCase Register directly against the database to check the
 * date clash rule. The constructor seeds employee 7 under supervisor 8 and the parameters. It then
 * gives both request tables the same two rows: Dia10 to Dia12 with status 1, and Dia13 alone with
 * status 5. A new request that overlaps the status 1 row is expected to throw an Exception with
 * EXISTE_SOLICITUD_CON_MISMA_FECHA. One that touches only the status 5 row registers, which leaves
 * three rows.
 */
using System;
using TalbeLio.Domain.Entity;
using TalbeLio.Repository.use_case;
using TalbeLio.Repository.use_case.Solicitudes.License;
using Xunit;

namespace TalbeLio.Tests
{
    /// <summary>
    /// A permit or leave whose dates clash with one not cancelled (Estatus 5) is refused.
    /// </summary>
    public class SolicitudesRulesTests
    {
        /// <summary>
        /// Dia14 lies outside both seeded rows, so only the Dia10 to Dia12 and Dia13 ranges can
        /// clash.
        /// </summary>
        static readonly DateTime Dia10 = new DateTime(2024, 3, 10), Dia12 = new DateTime(2024, 3, 12),
            Dia13 = new DateTime(2024, 3, 13), Dia14 = new DateTime(2024, 3, 14);

        public SolicitudesRulesTests()
        {
            TestDb.Clear();
            Seed.Employee(7, "001-7", supervisor: 8);
            Seed.Employee(8, "001-8");
            Seed.Parametros();
            // Employee 7 holds March 10-12 (pending) and March 13 (cancelled), as permits and as leaves.
            foreach (var (desde, hasta, estatus) in new[] { (Dia10, Dia12, 1), (Dia13, Dia13, 5) })
            {
                TestDb.Exec(@"INSERT INTO empleado_permisos_web (empleado, motivo, fecha_desde, fecha_hasta, estatus, aprobacionpendiente, fecha_registro)
                              VALUES ('7', '1', @p0, @p1, @p2, 8, @p0)", desde, hasta, estatus);
                TestDb.Exec(@"INSERT INTO empleado_licencias_web (empleado, motivo, codigo_tipo_licencia, fecha_desde, fecha_hasta, estatus, aprobacionpendiente, fecha_registro)
                              VALUES ('7', '1', 1, @p0, @p1, @p2, 8, @p0)", desde, hasta, estatus);
            }
        }

        static PermisoRegisterRequest Permiso(DateTime desde, DateTime hasta)
        {
            // The return date is the day after the end; motivoId 1 matches the seeded rows.
            return new PermisoRegisterRequest { companyId = Seed.Company, employeeId = 7, motivoId = 1, dateStart = desde, dateEnd = hasta, dateReturn = hasta.AddDays(1), comment = "cita" };
        }

        static LicenciaRegisterRequest Licencia(DateTime desde, DateTime hasta)
        {
            return new LicenciaRegisterRequest { CompanyId = Seed.Company, EmployeeId = 7, MotivoId = 1, TipoId = 1, DateStart = desde, DateEnd = hasta, DateReturn = hasta.AddDays(1), Comment = "reposo" };
        }

        [Fact]
        public void PermitClashingOnlyWithCancelledOneIsRegistered()
        {
            // Dia13 to Dia14 overlaps only the cancelled Dia13 row, so Register is expected to
            // return true.
            Assert.True(new PermisoUseCase().Register(Permiso(Dia13, Dia14)).Result);

            // The count goes from the two seeded rows to 3. count(*) comes back as a PostgreSQL
            // bigint, hence 3L.
            Assert.Equal(3L, TestDb.Scalar("SELECT count(*) FROM empleado_permisos_web WHERE empleado = '7'"));
        }

        [Fact]
        public void LeaveOverlappingPendingOneIsRefused()
        {
            // Dia11 to Dia14 shares Dia11 and Dia12 with the pending row. GetAwaiter().GetResult()
            // rethrows the exception itself rather than an AggregateException, which
            // Assert.Throws<Exception> would not accept, since it needs the exact type.
            var error = Assert.Throws<Exception>(() => new LicenciaUseCase().Register(Licencia(Dia12.AddDays(-1), Dia14)).GetAwaiter().GetResult());

            Assert.Equal("EXISTE_SOLICITUD_CON_MISMA_FECHA", error.Message);
        }

        [Fact]
        public void PermitOrLeaveInsideAPendingOneIsRefused()
        {
            // A single day, Dia11, lying wholly inside the pending range must be refused too.
            var permit = Assert.Throws<Exception>(() => new PermisoUseCase().Register(Permiso(Dia10.AddDays(1), Dia10.AddDays(1))).GetAwaiter().GetResult());
            var leave = Assert.Throws<Exception>(() => new LicenciaUseCase().Register(Licencia(Dia10.AddDays(1), Dia10.AddDays(1))).GetAwaiter().GetResult());

            // Both messages are joined so one assertion checks the permit and the leave.
            Assert.Equal("EXISTE_SOLICITUD_CON_MISMA_FECHA|EXISTE_SOLICITUD_CON_MISMA_FECHA", permit.Message + "|" + leave.Message);
        }

        [Fact]
        public void LeaveClashingOnlyWithCancelledOneIsRegistered()
        {
            // The leave counterpart of the permit case: overlapping only the cancelled row, it
            // registers and the count reaches 3.
            Assert.True(new LicenciaUseCase().Register(Licencia(Dia13, Dia14)).Result);

            Assert.Equal(3L, TestDb.Scalar("SELECT count(*) FROM empleado_licencias_web WHERE empleado = '7'"));
        }
    }
}
