namespace TalbeLio.Domain.Entity
{
    /// <summary>
    /// Filter of the vacations a supervisor has to decide. Dates are strings.
    /// </summary>
    public class SolicitudVacacionesQuery
    {
        public int supervisorId { get; set; }
        public int status { get; set; }
        public string dateStart { get; set; }
        public string dateEnd { get; set; }
        public string sort { get; set; }
        public bool orderAsc { get; set; }
    }
}
