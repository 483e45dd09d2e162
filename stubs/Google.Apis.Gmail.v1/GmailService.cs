// Stand-in for the Gmail API client (Google.Apis.Gmail.v1), which NuGet does not serve here.
using Google.Apis.Services;

namespace Google.Apis.Gmail.v1
{
    /// <summary>
    /// Entry point of the Gmail API; the initializer's credentials are not needed here.
    /// </summary>
    public class GmailService
    {
        public GmailService(BaseClientService.Initializer initializer)
        {
            Users = new UsersResource();
        }

        public UsersResource Users { get; }
    }
}
