/*
 * Drives the API through Api to check three things: the status route answers without a token, POST
 * /token gives a token that opens protected routes, and neither a thread principal nor a malformed
 * token does. The constructor clears the database and seeds employee 7 with "secret" before each
 * test.
 */
using System.Net;
using System.Net.Http;
using System.Security.Claims;
using System.Threading;
using Xunit;

namespace TalbeLio.Tests
{
    /// <summary>
    /// The status and the sign-in at POST /token.
    /// </summary>
    public class SignInTests
    {
        public SignInTests()
        {
            TestDb.Clear();
            Seed.Employee(7, "001-7", "secret");
        }

        [Fact]
        public void StatusAnswersWithoutToken()
        {
            using (var api = new Api())
            {
                Assert.True((bool)api.Json(HttpMethod.Get, "api/status")["IsRunning"]);
            }
        }

        [Fact]
        public void SignInGivesTokenThatOpensProtectedRoutes()
        {
            using (var api = new Api())
            {
                // The same route is expected to answer 401 before SignIn and 200 after it, so only
                // the token Api keeps after SignIn makes the difference.
                Assert.Equal(HttpStatusCode.Unauthorized, api.Send(HttpMethod.Get, "api/featureflag").StatusCode);
                var answer = api.SignIn(Seed.Company, "001-7", "secret");
                Assert.Equal(7, (long)answer["validation"]["empleadoId"]);
                Assert.Equal(HttpStatusCode.OK, api.Send(HttpMethod.Get, "api/featureflag").StatusCode);
            }
        }

        [Fact]
        public void RequestWithoutValidTokenIsAnonymousWhateverThreadItRunsOn()
        {
            using (var api = new Api())
            {
                // A principal put on the test thread with user and companyId claims must not count
                // as signed in; only the request's token decides.
                Thread.CurrentPrincipal = new ClaimsPrincipal(new ClaimsIdentity(new[] { new Claim("user", "7"), new Claim("companyId", "1") }, "Bearer"));
                Assert.Equal(HttpStatusCode.Unauthorized, api.Send(HttpMethod.Get, "api/featureflag").StatusCode);
                // A malformed bearer value is expected to get 401 as well.
                api.Token = "not-a-token";
                Assert.Equal(HttpStatusCode.Unauthorized, api.Send(HttpMethod.Get, "api/featureflag").StatusCode);
            }
        }

        [Fact]
        public void WrongPasswordGetsNoToken()
        {
            using (var api = new Api())
            {
                // Posts the sign-in body directly instead of calling SignIn, so the 400 status and
                // the body without access_token can both be checked.
                var response = api.Send(HttpMethod.Post, "token", new { EmpresaId = Seed.Company, EmpleadoCedula = "001-7", Password = "wrong", DeviceId = "d" });
                Assert.Equal(HttpStatusCode.BadRequest, response.StatusCode);
                Assert.DoesNotContain("access_token", response.Content.ReadAsStringAsync().Result);
            }
        }
    }
}
