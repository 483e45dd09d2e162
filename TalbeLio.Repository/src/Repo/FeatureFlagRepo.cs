using TalbeLio.Domain.Entity;
using TalbeLio.Utility.UnitWork;
using System.Linq.Expressions;

namespace TalbeLio.Repository.Repo
{
    public class FeatureFlagRepo : Repository<Feature_Flag>, IFeatureFlag
    {
        /// <summary>
        /// Each instance opens its own TalbeLioDb context; dispose it to release the context.
        /// </summary>
        public FeatureFlagRepo() 
        {
            contexto = new TalbeLioDb();
        }
    }
}
