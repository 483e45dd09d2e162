/*
 * Seeds five policies with different audience filters and checks which ones
 * PoliticasUseCase.GetAll returns to employee 7, who supervises employee 8. Each policy has one
 * case: no filters, all filters matching, a position list without 10, supervisors only, and
 * inactive.
 */
using System.Linq;
using TalbeLio.Repository.use_case.politicas;
using Xunit;

namespace TalbeLio.Tests
{
    /// <summary>
    /// Which active policies PoliticasUseCase.GetAll lets an employee see.
    /// </summary>
    public class PoliticasRulesTests
    {
        public PoliticasRulesTests()
        {
            TestDb.Clear();
            // Employee 7 supervises 8; both are internal company 1, type 3, class 4, position 10.
            Seed.Employee(7, "001-7");
            Seed.Employee(8, "001-8", supervisor: 7);
            TestDb.Exec("UPDATE empleados SET tipo_empleado_codigo = 3, clase_empleado_codigo = 4");
            // No audience filters, with an empty position text.
            Politica(1, true, null, null, null, "", null);
            // Every filter includes the employee. The position list "5, 10" also has a space after
            // the comma.
            Politica(2, true, "1", "2,3", "4", "5, 10", false);
            // The list holds 5 and 100 but not 10, so this policy is left out.
            Politica(3, true, null, null, null, "5,100", null);
            // Empty company text, visible only to supervisors. Employee 7 qualifies because
            // employee 8 reports to him.
            Politica(4, true, "", null, null, null, true);
            // Inactive, so it is left out whatever its audience.
            Politica(5, false, null, null, null, null, null);
        }

        static void Politica(int codigo, bool activo, string compania, string tipo, string clase, string posicion, bool? soloSupervisor)
        {
            TestDb.Exec(@"INSERT INTO politicas (codigo, titulo, fecha_registro, activo, audienciacompania, audienciatipoempleado,
                          audienciaclaseempleado, audienciaposicion, solosupervisor)
                          VALUES (@p0, @p1, TIMESTAMP '2024-01-01' + @p0 * INTERVAL '1 day', @p2, @p3, @p4, @p5, @p6, @p7)",
                codigo, "Politica " + codigo, activo, compania, tipo, clase, posicion, soloSupervisor);
        }

        [Fact]
        public void SupervisorAlsoSeesSupervisorOnlyPolicies()
        {
            var ids = new PoliticasUseCase().GetAll(7, Seed.Company).Select(x => x.Id);

            // Policy 3 is excluded by position and policy 5 by being inactive.
            Assert.Equal(new[] { 1, 2, 4 }, ids);
        }
    }
}
