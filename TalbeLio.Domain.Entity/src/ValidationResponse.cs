/*
 * Carries the sign-in outcome and, when it is valid, the employee profile and company switches in
 * one object. empleadoId is a long, matching Session_Log.IdEmpleado and
 * Volante_Pago.Codigo_Empleado.
 */
using System;

namespace TalbeLio.Domain.Entity
{
    /// <summary>
    /// Sign-in result. type names the field that failed (TYPE_*); the profile and company settings
    /// are filled when the credentials are valid.
    /// </summary>
    public class ValidationResponse
    {
        /// <summary>
        /// type defaults to 0, which is none of these codes.
        /// </summary>
        public const int TYPE_ID_COMPANIA = 1;
        public const int TYPE_CEDULA = 2;
        public const int TYPE_PASSWORD = 3;
        public const int TYPE_STATUS = 4;

        public bool isValid { get; set; }
        public string message { get; set; }
        public int type { get; set; }
        public long empleadoId { get; set; }
        public string nombre { get; set; }
        public string posicion { get; set; }
        public string cedula { get; set; }
        public DateTime? fechaNacimiento { get; set; }
        public DateTime? fechaIngreso { get; set; }
        /// <summary>
        /// salario is non-nullable, so an unset salary reads as 0.
        /// </summary>
        public decimal salario { get; set; }
        public bool isSupervisor { get; set; }
        public int IdEmpresaInterna { get; set; }
        public byte[] chatLogo { get; set; }
        public string ChatAyuda { get; set; }
        public int solicitudeImageCount { get; set; }
        public int solicitudeImageSize { get; set; }
        /// <summary>
        /// These three approval and letter flags default to false when unset.
        /// </summary>
        public bool Supervisor_Aprueba_Licencias { get; set; }
        public bool Supervisor_Aprueba_Permisos { get; set; }
        public bool CartaEmpleadoDestinatario { get; set; }
    }
}
