using TalbeLio.Domain.Entity;
using TalbeLio.Utility.UnitWork;
using System.Linq.Expressions;

namespace TalbeLio.Repository.Repo
{
    /// <summary>
    /// Repository over Fcm_Token push tokens; every instance opens a separate TalbeLioDb context.
    /// </summary>
    public class FcmTokenRepo : Repository<Fcm_Token>, IFcmToken
    {
        public FcmTokenRepo() 
        {
            contexto = new TalbeLioDb();
        }
    }
}
