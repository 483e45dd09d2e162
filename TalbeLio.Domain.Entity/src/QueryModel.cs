/*
 * Two filter shapes for leave and permission lists with the same fields, PascalCase in one and
 * camelCase in the other.
 */
namespace TalbeLio.Domain.Entity
{
    public class LicenciaFilterRequest
    {
        public bool SupervisorFind { get; set; }
        public int Status { get; set; }
        /// <summary>
        /// Dates arrive as strings, so this type does not check their format.
        /// </summary>
        public string DateStart { get; set; }
        public string DateEnd { get; set; }
        public int UserId { get; set; }
        public string Sort { get; set; }
        public bool OrderAsc { get; set; }
    }

    public class PermisoFilterRequest
    {
        public bool supervisorFind { get; set; }
        public int status { get; set; }
        public string dateStart { get; set; }
        public string dateEnd { get; set; }
        public int userId { get; set; }
        public string sort { get; set; }
        public bool orderAsc { get; set; }
    }
}
