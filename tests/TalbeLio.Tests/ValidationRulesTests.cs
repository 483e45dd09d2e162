/*
 * Calls use cases and repositories directly with incomplete requests and checks the message of the
 * thrown Exception or of the returned result, so no rows are seeded. It also builds SqlExceptions
 * by reflection to check which message DomainException gives for each error number, and for one
 * wrapped inside Entity Framework exceptions.
 */
using System;
using System.Data.Entity.Core;
using System.Data.Entity.Infrastructure;
using System.Data.SqlClient;
using System.Reflection;
using System.Threading.Tasks;
using TalbeLio.Domain.Entity;
using TalbeLio.Repository.Repo;
using TalbeLio.Repository.use_case;
using TalbeLio.Repository.use_case.Solicitudes.License;
using TalbeLio.Utility.CustomException;
using TorvoNor.Models;
using Xunit;

namespace TalbeLio.Tests
{
    /// <summary>
    /// What the use cases refuse before they reach the database, and the message an exception
    /// becomes in a DomainException.
    /// </summary>
    public class ValidationRulesTests
    {
        /// <summary>
        /// ThrowsAsync&lt;Exception&gt; passes only when the thrown type is exactly Exception, not
        /// a subclass; the message is returned for comparison.
        /// </summary>
        private static async Task<string> Error(Func<Task> call)
        {
            return (await Assert.ThrowsAsync<Exception>(call)).Message;
        }

        /// <summary>
        /// A SqlException with one error of that number, as SQL Server would raise it.
        /// </summary>
        private static SqlException Sql(int number, string message)
        {
            // SqlError has no public constructor, so the non-public one is called. The arguments
            // must match its parameter list exactly, or CreateInstance throws
            // MissingMethodException; number is what SqlException.Number later reports.
            var error = Activator.CreateInstance(typeof(SqlError), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { number, (byte)0, (byte)16, "server", message, "", 0, null }, null);
            // The collection is created empty through its non-public constructor, then filled by
            // the non-public Add.
            var errors = (SqlErrorCollection)Activator.CreateInstance(typeof(SqlErrorCollection), true);
            typeof(SqlErrorCollection).GetMethod("Add", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(errors, new[] { error });
            // The non-public static CreateException builds the exception from the collection, so
            // its Number and message come from the one error added.
            return (SqlException)typeof(SqlException).GetMethod("CreateException", BindingFlags.NonPublic | BindingFlags.Static, null, new[] { typeof(SqlErrorCollection), typeof(string) }, null)
                .Invoke(null, new object[] { errors, "11.0" });
        }

        [Fact]
        public async Task PermitRequestNeedsCompanyEmployeeAndReason()
        {
            var permisos = new PermisoUseCase();

            // Each request leaves out one of company, employee and reason, and each omission has
            // its own message.
            Assert.Equal("Debe especificar el ID de empresa", await Error(() => permisos.Register(new PermisoRegisterRequest { employeeId = 7, motivoId = 3 })));
            Assert.Equal("Debe especificar el ID del empleado", await Error(() => permisos.Register(new PermisoRegisterRequest { companyId = 1, motivoId = 3 })));
            Assert.Equal("Debe especificar el motivo", await Error(() => permisos.Register(new PermisoRegisterRequest { companyId = 1, employeeId = 7 })));
        }

        [Fact]
        public async Task PermitDecisionNeedsStatusCancelReasonAndUser()
        {
            var permisos = new PermisoUseCase();

            // Status 5 without a reason is refused, and so is a status 2 decision without userId.
            Assert.Equal("Debe especificar el estatus", await Error(() => permisos.Update(new PermisoUpdateRequest { id = 1, userId = 8 })));
            Assert.Equal("Debe especificar la razón de anulación", await Error(() => permisos.Update(new PermisoUpdateRequest { id = 1, userId = 8, status = 5 })));
            Assert.Equal("Debe especificar el ID del empleado que está actualizando", await Error(() => permisos.Update(new PermisoUpdateRequest { id = 1, status = 2 })));
        }

        [Fact]
        public void PermitListNeedsDatesAndUser()
        {
            var permisos = new PermisoUseCase();

            // Get is synchronous, hence Assert.Throws. Empty date strings count as no range.
            Assert.Equal("Debe especificar un rango de fecha", Assert.Throws<Exception>(() => permisos.Get(new PermisoFilterRequest { dateStart = "", dateEnd = "", userId = 7 })).Message);
            // supervisorFind set without a supervisor id is refused.
            Assert.Equal("Debe especificar el ID Supervisor", Assert.Throws<Exception>(() => permisos.Get(new PermisoFilterRequest { dateStart = "2024-01-01", dateEnd = "2024-01-31", supervisorFind = true })).Message);
        }

        [Fact]
        public void VacationListNeedsBothDates()
        {
            var query = new SolicitudVacacionesQuery { supervisorId = 9, status = 1, dateStart = "2024-01-01", dateEnd = "" };

            // One empty date is enough to refuse the range.
            Assert.Equal("Debe especificar un rango de fecha", Assert.Throws<Exception>(() => new SolicitudVacaciones().get(query)).Message);
        }

        [Fact]
        public async Task LicenseNeedsTypeAndCancelReason()
        {
            var licencias = new LicenciaUseCase();

            // TipoId missing; the second call cancels (Status 5) without a reason.
            Assert.Equal("Debe especificar el tipo", await Error(() => licencias.Register(new LicenciaRegisterRequest { CompanyId = 1, EmployeeId = 7, MotivoId = 3 })));
            Assert.Equal("Debe especificar la razón de anulación", await Error(() => licencias.Update(new LicenciaUpdateRequest { Id = 1, UserId = 8, Status = 5 })));
        }

        [Fact]
        public async Task VariousRequestNeedsEmployeeAndType()
        {
            var solicitud = new Solicitud();

            // A type without an employee, then an employee without a type.
            Assert.Equal("Debe especificar el ID del empleado", await Error(() => solicitud.Save(new SolicitudResquest { tipoSolicitud = 4, companyId = 1 })));
            Assert.Equal("Debe especificar el tipo de solicitud", await Error(() => solicitud.Save(new SolicitudResquest { empleadoId = 7, companyId = 1 })));
        }

        [Fact]
        public void PayStubQueryAnswersWhichFilterIsMissing()
        {
            // VolanteConsulta reports a missing filter through isValid and errorMessage instead of
            // throwing, both for a null filter and for one without a month.
            var sinFiltro = new VolanteConsulta().get(null);
            var sinMes = new VolanteConsulta().get(new FiltroNomina { empresaId = 1, anoNomina = 2024, empleadoId = 7 });

            Assert.Equal("False:Debe definir los valores de los filtros", $"{sinFiltro.isValid}:{sinFiltro.errorMessage}");
            Assert.Equal("False:Debe especificar el mes a consultar", $"{sinMes.isValid}:{sinMes.errorMessage}");
        }

        [Fact]
        public void DomainExceptionTellsTheCauseOrTheSqlServerError()
        {
            var cause = new Exception("EXISTE_SOLICITUD_CON_MISMA_FECHA");

            // The cause is kept as InnerException.
            Assert.Same(cause, new DomainException(cause).InnerException);
            // A plain cause's message passes through; SQL error 207 gives "Base de datos no
            // actualizada" and 2601 an empty message, shown by the trailing "|".
            Assert.Equal("EXISTE_SOLICITUD_CON_MISMA_FECHA|Base de datos no actualizada|", $"{new DomainException(cause).Message}|{new DomainException(Sql(207, "Invalid column")).Message}|{new DomainException(Sql(2601, "Duplicate")).Message}");
            // Error 547 is nested inside UpdateException and DbUpdateException, and the test still
            // expects the linked-data message.
            Assert.Equal("El registro no se puede eliminar, existen datos vinculado a este", new DomainException(new DbUpdateException("save", new UpdateException("update", Sql(547, "Conflicto con FK")))).Message);
        }
    }
}
