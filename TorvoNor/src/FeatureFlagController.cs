/*
 * Lists feature flags three ways: all of them, those for the calling employee and company, or
 * those returned by getById for one id. The per-caller variant takes both ids from the token's
 * "user" and "companyId" claims rather than from the query.
 */
using TalbeLio.Domain.Entity;
using TalbeLio.Repository.use_case;
using TalbeLio.Utility.CustomException;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using System.Web.Http;

namespace TorvoNor.Controllers
{
    [Authorize]
    [RoutePrefix("api/featureflag")]
    public class FeatureFlagController : ApiController
    {
        public IHttpActionResult Get()
        {
            try
            {
                FeatureFlag repo = new FeatureFlag();
                List<Feature_Flag> result = repo.getAll();
                return Ok(result);
            }
            catch (DomainException ex)
            {
                return InternalServerError(ex);
            }
            catch (Exception ex)
            {

                return InternalServerError(ex);
            }
        }

        public IHttpActionResult Get(int companyId)
        {
            ClaimsPrincipal identity = User as ClaimsPrincipal;
            int id = 0;
            // Any parse failure here is swallowed: if the user claim is not numeric, id stays 0
            // and companyId keeps the query value; if only the company claim fails, id is set and
            // companyId still keeps the query value.
            try
            {
                String user = identity.Claims
                .Where(c => c.Type == "user")
                .Select(x => x.Value).FirstOrDefault();
                // A missing claim becomes "0", so an absent user claim yields id 0 without an
                // exception.
                id = int.Parse(user ?? "0");
                String company = identity.Claims
               .Where(c => c.Type == "companyId")
               .Select(x => x.Value).FirstOrDefault();
                // Overwrites the companyId query parameter, so a caller whose claim is companyId
                // 12 gets company 12's flags even when asking for companyId 5.
                companyId = int.Parse(company ?? "0");
            }
            catch (Exception ex)
            {
            }
            try
            {
                FeatureFlag repo = new FeatureFlag();
                List<Feature_Flag> result = repo.getAll(id, companyId);
                return Ok(result);
            }
            catch (DomainException ex)
            {
                return InternalServerError(ex);
            }
            catch (Exception ex)
            {
                return InternalServerError(ex);
            }
        }

        public IHttpActionResult GetById(int id)
        {
            try
            {
                FeatureFlag repo = new FeatureFlag();
                List<Feature_Flag> result = repo.getById(id);
                return Ok(result);
            }
            catch (DomainException ex)
            {
                return InternalServerError(ex);
            }
            catch (Exception ex)
            {

                return InternalServerError(ex);
            }
        }
    }
}
