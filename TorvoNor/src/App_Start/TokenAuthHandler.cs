using Microsoft.IdentityModel.Tokens;
using Newtonsoft.Json;
using TalbeLio.Domain.Entity;
using TalbeLio.Repository.use_case;
using System;
using System.Configuration;
using System.IdentityModel.Tokens.Jwt;
using System.Net;
using System.Net.Http;
using System.Security.Claims;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;

namespace TorvoNor
{
    /// <summary>
    /// POST /token signs an employee in through EmpleadoAuth and answers a signed bearer token with
    /// the claims user and companyId; every other request gets the principal of its valid token, or an anonymous one.
    /// </summary>
    public class TokenAuthHandler : DelegatingHandler
    {
        /// <summary>
        /// Read from AppSettings on every use; a missing TokenSigningKey makes GetBytes throw.
        /// </summary>
        private static SymmetricSecurityKey Key => new SymmetricSecurityKey(Encoding.UTF8.GetBytes(ConfigurationManager.AppSettings["TokenSigningKey"]));

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            // Any path ending in /token matches, with or without a trailing slash and in any case;
            // sign-in answers here and never reaches the controllers.
            if (request.Method == HttpMethod.Post && request.RequestUri.AbsolutePath.TrimEnd('/').EndsWith("/token", StringComparison.OrdinalIgnoreCase))
            {
                return await SignIn(request);
            }

            // Without a valid token the request goes on anonymous, whatever principal the host's thread carried.
            var principal = new ClaimsPrincipal(new ClaimsIdentity());
            var authorization = request.Headers.Authorization;
            // The scheme is compared case-sensitively, so only "Bearer" is read.
            if (authorization != null && authorization.Scheme == "Bearer")
            {
                try
                {
                    // Issuer and audience are off because SignIn sets neither; the signature and
                    // the one-day expiry are still checked.
                    var validation = new TokenValidationParameters { ValidateIssuer = false, ValidateAudience = false, IssuerSigningKey = Key };
                    // Claim types stay as issued, so user and companyId are read under those
                    // names.
                    principal = new JwtSecurityTokenHandler { MapInboundClaims = false }.ValidateToken(authorization.Parameter, validation, out _);
                }
                catch (Exception)
                {
                    // An invalid token leaves the request anonymous, so [Authorize] answers 401.
                }
            }
            request.GetRequestContext().Principal = principal;
            Thread.CurrentPrincipal = principal;
            return await base.SendAsync(request, cancellationToken);
        }

        private static async Task<HttpResponseMessage> SignIn(HttpRequestMessage request)
        {
            // An empty body deserializes to null and becomes an empty request.
            var authRequest = JsonConvert.DeserializeObject<AuthEmployeeRequest>(await request.Content.ReadAsStringAsync()) ?? new AuthEmployeeRequest();
            // Set after deserializing, so the body cannot turn password checking off.
            authRequest.RequirePasswordValidation = true;
            var response = new EmpleadoAuth().Auth(authRequest);
            if (!response.isValid)
            {
                return request.CreateResponse(HttpStatusCode.BadRequest, new { error = response.message, validation = response });
            }

            // companyId comes from the request's EmpresaId, not from the validation result.
            var identity = new ClaimsIdentity(new[]
            {
                new Claim("user", response.empleadoId.ToString()),
                new Claim("companyId", authRequest.EmpresaId.ToString())
            });
            var token = new JwtSecurityTokenHandler().CreateEncodedJwt(new SecurityTokenDescriptor
            {
                Subject = identity,
                Expires = DateTime.UtcNow.AddDays(1),
                SigningCredentials = new SigningCredentials(Key, SecurityAlgorithms.HmacSha256)
            });
            return request.CreateResponse(HttpStatusCode.OK, new { access_token = token, token_type = "bearer", validation = response });
        }
    }
}
