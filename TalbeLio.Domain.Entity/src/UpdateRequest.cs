namespace TalbeLio.Domain.Entity
{
    /// <summary>
    /// Approval or cancellation of a permission by userId; reason is required to cancel.
    /// </summary>
    public class PermisoUpdateRequest
    {
        public int id { get; set; }
        public int userId { get; set; }
        public int status { get; set; }
        public int companyId { get; set; }
        public string reason { get; set; }
    }

    /// <summary>
    /// Same for a leave, with Pascal-case names to match its JSON.
    /// </summary>
    public class LicenciaUpdateRequest
    {
        public int Id { get; set; }
        public int UserId { get; set; }
        public int Status { get; set; }
        public int CompanyId { get; set; }
        public string Reason { get; set; }
    }

    /// <summary>
    /// Same for vacations, decided by the supervisor.
    /// </summary>
    public class VacacionesUpdateRequest
    {
        public int id { get; set; }
        public int supervisorId { get; set; }
        public int status { get; set; }
        public int companyId { get; set; }
        public string reasonToCancel { get; set; }
    }
}
