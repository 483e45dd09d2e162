/*
 * Seeds five pay stubs for VolanteConsulta and checks both of its paths. getDefault with
 * ultimaNomina set should return every stub of the employee's newest period. get should return an
 * error message that tells apart a company with no stubs, an employee with none, and a period with
 * none. Each test starts from a cleared database, so these five rows are the only ones the queries
 * can see.
 */
using System.Linq;
using TalbeLio.Domain.Entity;
using TalbeLio.Repository.Repo;
using Xunit;

namespace TalbeLio.Tests
{
    /// <summary>
    /// Which pay stubs VolanteConsulta gives back, and why it gives none.
    /// </summary>
    public class NominaRulesTests
    {
        public NominaRulesTests()
        {
            // xUnit builds a new instance for each test, so clearing here keeps rows from earlier
            // tests out of the newest-period lookup.
            TestDb.Clear();
            // Periods 2024-9 and 2024-10 (text order and date order disagree); the newest dates of all
            // belong to another employee and to the same code in another company.
            Stub(1, 7, 1, 2024, 9, "2024-09-30");
            // Stub 12 is inserted before stub 11 but is dated later, so the expected order 11, 12
            // is the reverse of insertion order.
            Stub(1, 7, 12, 2024, 10, "2024-10-31");
            Stub(1, 7, 11, 2024, 10, "2024-10-15");
            // Employee 8 has a later date but is outside the employee 7 filter.
            Stub(1, 8, 21, 2024, 11, "2024-11-30");
            // This is the newest row of all, but it belongs to company 2 and the filter asks for
            // company 1.
            Stub(2, 7, 31, 2024, 12, "2024-12-31");
        }

        static void Stub(int compania, long empleado, int nomina, int ano, int mes, string fecha)
        {
            TestDb.Exec(@"INSERT INTO volante_pago (idcompania, codigo_empleado, codigonomina, fechanomina, anonomina, mesnomina, salario_periodo)
                          VALUES (@p0, @p1, @p2, CAST(@p3 AS timestamp), @p4, @p5, 500)", compania, empleado, nomina, fecha, ano, mes);
        }

        [Fact]
        public void DefaultGivesAllStubsOfLatestPeriodOldestFirst()
        {
            var answer = new VolanteConsulta().getDefault(new FiltroNomina { empresaId = 1, empleadoId = 7, ultimaNomina = true });

            Assert.True(answer.isValid);
            // Only the two 2024-10 stubs of employee 7 in company 1 qualify. Stub 1 is an older
            // period, 21 is another employee and 31 is another company.
            Assert.Equal(new int?[] { 11, 12 }, answer.volantes.Select(x => x.CodigoNomina).ToArray());
        }

        [Fact]
        public void PeriodQueryExplainsWhyNothingCameBack()
        {
            var consulta = new VolanteConsulta();

            // Company 3 has no rows at all.
            Assert.Equal("El ID Empresa es inválido", consulta.get(new FiltroNomina { empresaId = 3, empleadoId = 7, anoNomina = 2024, mesNomina = 10 }).errorMessage);
            // Employee 9 has no stub in company 1.
            Assert.Equal("No tienes procesada una primera nómina de pago", consulta.get(new FiltroNomina { empresaId = 1, empleadoId = 9, anoNomina = 2024, mesNomina = 10 }).errorMessage);
            // Employee 7 has stubs, but none in month 7. The message names the month and year
            // asked for.
            Assert.Equal("No existen nóminas generadas en el período seleccionado: Julio-2024", consulta.get(new FiltroNomina { empresaId = 1, empleadoId = 7, anoNomina = 2024, mesNomina = 7 }).errorMessage);
        }
    }
}
