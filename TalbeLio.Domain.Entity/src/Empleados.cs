/*
 * Stored employee record with identity, company placement, position, contact details, salary, bank
 * data, five numbered messages and a particular message. Employee repeats many of these fields but
 * leaves out Password, Estatus, the phones and the bank and type data.
 */
using TalbeLio.Utility.UnitWork.Entity;
using System;

namespace TalbeLio.Domain.Entity
{
    public class Empleados : EntityBase
    {
        public int? Numero_Compania { get; set; }
        /// <summary>
        /// Codigo_Empleado is a long, while several request types in this namespace use int for
        /// employee ids, so larger values would not fit those types.
        /// </summary>
        public long Codigo_Empleado { get; set; }
        public byte[] Foto { get; set; }
        public int? Posicion_Codigo { get; set; }
        public string Posicion_Descripcion { get; set; }
        public int? Compania_Interna { get; set; }
        /// <summary>
        /// Sexo is a nullable byte code, not text.
        /// </summary>
        public byte? Sexo { get; set; }
        public string Estatus { get; set; }
        public string Password { get; set; }
        public string Cedula { get; set; }
        public int? Supervisor_Codigo { get; set; }
        public string Empleado_Nombre { get; set; }
        public int? Facilidad_Codigo { get; set; }
        public string Facilidad_Descripcion { get; set; }
        public DateTime? Fecha_Ingreso { get; set; }
        public DateTime? Fecha_Nacimiento { get; set; }
        public string E_Mail { get; set; }
        public string Telefono1 { get; set; }
        public string Telefono2 { get; set; }
        public string Celular_Coorporativo { get; set; }
        public string Celular_Personal { get; set; }
        public string E_Mail_Personal { get; set; }
        public int? Clase_Empleado_Codigo { get; set; }
        public string Clase_Empleado { get; set; }
        public int? Nivel_Codigo { get; set; }
        public string Nivel { get; set; }
        public int? Clasificacion_Codigo { get; set; }
        public string Clasificacion { get; set; }
        public int? Id_Departamento { get; set; }
        public string Departamento { get; set; }
        /// <summary>
        /// Salario_Base is a double and Salario_Hora is a decimal, so the two do not share a
        /// numeric type.
        /// </summary>
        public double? Salario_Base { get; set; }
        public string Mensaje_Empleado_1 { get; set; }
        public string Mensaje_Empleado_2 { get; set; }
        public string Mensaje_Empleado_3 { get; set; }
        public string Mensaje_Empleado_4 { get; set; }
        public string Mensaje_Empleado_5 { get; set; }
        public string Mensaje_Empleado_Particular { get; set; }
        /// <summary>
        /// Mostrar_Salario_Hora is nullable, so null is a third state next to true and false.
        /// </summary>
        public bool? Mostrar_Salario_Hora { get; set; }
        public decimal? Salario_Hora { get; set; }
        public int? Banco_Codigo { get; set; }
        public string Banco { get; set; }
        public string Cuenta_Bancaria { get; set; }
        public int? Tipo_Empleado_Codigo { get; set; }
        public string Tipo_Empleado { get; set; }
        public string Tipo_Asalariado { get; set; }
        public string Tipo_Asalariado_Nombre { get; set; }
    }
}
