/*
 * Stores a position definition document as raw bytes with its file name, identified by company and
 * position codes; the class, level and classification codes are optional.
 */
using TalbeLio.Utility.UnitWork.Entity;

namespace TalbeLio.Domain.Entity
{
    public class Definicion_Posicion : EntityBase
    {
        public int Compania_Codigo { get; set; }
        public int? Clase_Empleado_Codigo { get; set; }
        public int? Nivel_Codigo { get; set; }
        public int? Clasificacion_Codigo { get; set; }
        public int Posicion_Codigo { get; set; }
        public string Nombre_Archivo { get; set; }
        public byte[] Definicion_Puesto { get; set; }

    }
}
