/*
 * Callback that receives refreshed Google token JSON from GoogleServices.
 */
namespace TalbeLio.Utility.Email.API
{
    public interface ITokenListener
    {
        public bool TokenGenerated(string token);
    }
}
