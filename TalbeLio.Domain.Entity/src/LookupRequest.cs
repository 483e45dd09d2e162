namespace TalbeLio.Domain.Entity
{
    /// <summary>
    /// Company and employee whose profile is asked for.
    /// </summary>
    public class ImageRequest
    {
        public int IdEmpresa { get; set; }
        public int IdEmpleado { get; set; }
    }

    /// <summary>
    /// Employee whose policies are listed.
    /// </summary>
    public class PoliticasRequest
    {
        public int EmpleadoId { get; set; }
        public int EmpresaId { get; set; }
    }

    /// <summary>
    /// Employee whose position description is asked for.
    /// </summary>
    public class PuestoRequest
    {
        public int companyId { get; set; }
        public int employeeId { get; set; }
    }

    /// <summary>
    /// Employee and survey generation whose answers are listed.
    /// </summary>
    public class EncuestaRespuestaRequest
    {
        public int empleadoId { get; set; }
        public int generacionId { get; set; }
    }

    /// <summary>
    /// Company and position whose videos are asked for.
    /// </summary>
    public class VideoRequest
    {
        public int empresaId { get; set; }
        public int posicionId { get; set; }
    }
}
