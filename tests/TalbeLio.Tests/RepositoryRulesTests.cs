using TalbeLio.Repository.Repo;
using Xunit;

namespace TalbeLio.Tests
{
    /// <summary>
    /// Repository&lt;T&gt; as the jobs use it: a row read with GetFisrtDefault, changed and saved with Update.
    /// </summary>
    public class RepositoryRulesTests
    {
        public RepositoryRulesTests()
        {
            TestDb.Clear();
            // Empleado_Session's key is CompanyId and EmpleadoId together.
            TestDb.Exec(@"INSERT INTO empleado_session (companyid, empleadoid, deviceuid, date) VALUES
                          (1, 7, 'a', now()), (1, 8, 'b', now()), (2, 7, 'c', now())");
        }

        [Fact]
        public void UpdateChangesOnlyTheRowWithThatCompositeKey()
        {
            using (var repo = new EmpleadoSessionRepo())
            {
                var session = repo.GetFisrtDefault(x => x.CompanyId == 1 && x.EmpleadoId == 7);
                session.DeviceUID = "z";
                Assert.True(repo.Update(session));
            }

            Assert.Equal("1-7-z 1-8-b 2-7-c", TestDb.Scalar("SELECT string_agg(companyid || '-' || empleadoid || '-' || deviceuid, ' ' ORDER BY companyid, empleadoid) FROM empleado_session"));
        }
    }
}
