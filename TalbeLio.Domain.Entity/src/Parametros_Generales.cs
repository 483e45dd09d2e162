/*
 * General settings per company for chat, logo, image limits for solicitudes, email routing and
 * supervisor approval.
 */
using TalbeLio.Utility.UnitWork.Entity;

namespace TalbeLio.Domain.Entity
{
    public class Parametros_Generales: EntityBase
    {
        public int Compania_Codigo { get; set; }
        public byte? Tomar_Definicion_Posicion_Clasificacion { get; set; }
        public bool Utilizar_Chat_RH { get; set; }
        public string Ayuda_Chat_RH { get; set; }
        public string Titulo_Chat_RH { get; set; }
        public byte[] Logo_Empresa { get; set; }
        public bool? correo_personal_cuando_corporativo_sea_nulo { get; set; }
        /// <summary>
        /// SolicitudeImagenCantidad and SolicitudeImagenSize are nullable, so a company can leave
        /// either one unset.
        /// </summary>
        public int? SolicitudeImagenCantidad { get; set; }
        public int? SolicitudeImagenSize { get; set; }
        /// <summary>
        /// The four Enviar flags and the two supervisor approval flags are plain bools, so they are
        /// false unless set.
        /// </summary>
        public bool EnviarEmail { get; set; }
        public bool EnviarRemitente { get; set; }
        public bool EnviarSupervisor { get; set; }
        public bool EnviarRRHH { get; set; }
        public bool Supervisor_Aprueba_Permisos { get; set; }
        public bool Supervisor_Aprueba_Licencias { get; set; }
        /// <summary>
        /// Three separate RRHH addresses are kept as strings, and nothing here requires them to be
        /// filled.
        /// </summary>
        public string EmailRRHH_SV { get; set; }
        public string EmailRRHHVacaciones { get; set; }
        public string EmailRRHH { get; set; }
        public bool? Destinatario_Abierto_En_Cartas_Certificacion_Autogeneradas { get; set; }

    }
}
