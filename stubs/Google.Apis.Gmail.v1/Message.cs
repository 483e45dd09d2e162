// Stand-in for the Gmail API client (Google.Apis.Gmail.v1), which NuGet does not serve here.
namespace Google.Apis.Gmail.v1.Data
{
    /// <summary>
    /// A Gmail message: Raw is the base64url RFC 822 text, Id the id Gmail gives it.
    /// </summary>
    public class Message
    {
        public string Id { get; set; }
        public string Raw { get; set; }
    }
}
