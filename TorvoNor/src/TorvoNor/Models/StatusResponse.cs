namespace TorvoNor.Models
{
    /// <summary>
    /// Service name and whether it is running.
    /// </summary>
    public class StatusResponse
    {
        public string Title { get; set; }
        public bool IsRunning { get; set; }
    }
}
