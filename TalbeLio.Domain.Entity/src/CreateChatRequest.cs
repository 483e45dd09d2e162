/*
 * Chat message request: company, employee and text, plus an id and an alterMode flag.
 */
namespace TalbeLio.Domain.Entity
{
    public class CreateChatRequest
    {
        public int companyId { get; set; }
        public int employeeId { get; set; }
        public string message { get; set; }
        public int id { get; set; }
        public bool alterMode { get; set; }
    }
}
