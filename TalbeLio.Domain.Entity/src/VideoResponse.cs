namespace TalbeLio.Domain.Entity
{
    /// <summary>
    /// Video links of the company and of the position; null when there is none.
    /// </summary>
    public class VideoResponse
    {
        public string institucionUrl { get; set; }
        public string posicionUrl { get; set; }
    }
}
