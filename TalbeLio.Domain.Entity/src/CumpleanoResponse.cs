/*
 * Birthday entry for one employee with company, cedula, name, department, facilidad and position;
 * Fecha_Nacimiento is a non-nullable DateTime.
 */
using System;

namespace TalbeLio.Domain.Entity
{
    public class CumpleanoResponse
    {
        public int empresaId { get; set; }
        public string empleadoCedula { get; set; }
        public string NombreEmpleado { get; set; }
        public DateTime Fecha_Nacimiento { get; set; }
        public string Departamento { get; set; }
        public string facilidad { get; set; }
        public string Posicion { get; set; }
    }
}
