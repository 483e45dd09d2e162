/*
 * Reduced employee shape with photo, position, company, supervisor, message text and image, and
 * period salary with its flag; it has no name or cedula field.
 */
namespace TalbeLio.Domain.Entity
{
    public class EmployeeImage
    {
        public int? Numero_Compania { get; set; }
        public long Codigo_Empleado { get; set; }
        public byte[] Foto { get; set; }
        public int? Posicion_Codigo { get; set; }
        public string Posicion_Descripcion { get; set; }
        public int? Compania_Interna { get; set; }
        public byte? Sexo { get; set; }
        public int? Supervisor_Codigo { get; set; }
        public string MensajeTexto { get; set; }
        public byte[] MensajeImagen { get; set; }
        public decimal? Salario_Periodo { get; set; }
        public bool Mostrar_Salario_Periodo { get; set; }
    }
}
