using TalbeLio.Domain.Entity;
using TalbeLio.Utility.UnitWork;

namespace TalbeLio.Repository.Repo
{
    /// <summary>
    /// Each instance creates its own TalbeLioDb context, shared with no other repository.
    /// </summary>
    public class VideoRepository : Repository<Videos>, IVideoRepo
    {
        public VideoRepository()
        {
            contexto = new TalbeLioDb();
        }
    }
}
