/*
 * Common send contract for GoogleServices and MicrosoftServices; true means sent.
 */
using System.Threading.Tasks;

namespace TalbeLio.Utility.Email.API
{
    public interface EmailAPIServices
    {
        public Task<bool> SendMessage(EmailComposition emailComposition);
    }
}
