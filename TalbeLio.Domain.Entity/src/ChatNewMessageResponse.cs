/*
 * Pairs a hasNewMessage flag with a message count; both default to false and zero.
 */
namespace TalbeLio.Domain.Entity
{
    public class ChatNewMessageResponse
    {
        public bool hasNewMessage { get; set; }
        public int count { get; set; }
    }
}
