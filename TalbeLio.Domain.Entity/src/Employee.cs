/*
 * Employee profile shape without the Empleados fields for password, status, phones and bank data.
 * It adds MensajeTexto, MensajeImagen, three email fields, Salario_Periodo with its display flag,
 * and Nombre.
 */
using System;

namespace TalbeLio.Domain.Entity
{
    public class Employee
    {
        public int? Numero_Compania { get; set; }
        /// <summary>
        /// Codigo_Empleado stays a non-nullable long, the same as in Empleados.
        /// </summary>
        public long Codigo_Empleado { get; set; }
        public byte[] Foto { get; set; }
        public int? Posicion_Codigo { get; set; }
        public string Posicion_Descripcion { get; set; }
        public int? Compania_Interna { get; set; }
        public byte? Sexo { get; set; }
        public string Cedula { get; set; }
        public int? Supervisor_Codigo { get; set; }
        public string Empleado_Nombre { get; set; }
        public int? Facilidad_Codigo { get; set; }
        public string Facilidad_Descripcion { get; set; }
        public DateTime? Fecha_Ingreso { get; set; }
        public DateTime? Fecha_Nacimiento { get; set; }
        public int? Clase_Empleado_Codigo { get; set; }
        public string Clase_Empleado { get; set; }
        public int? Nivel_Codigo { get; set; }
        public string Nivel { get; set; }
        public int? Clasificacion_Codigo { get; set; }
        public string Clasificacion { get; set; }
        public int? Id_Departamento { get; set; }
        public string Departamento { get; set; }
        public double? Salario_Base { get; set; }
        public string Mensaje_Empleado_1 { get; set; }
        public string Mensaje_Empleado_2 { get; set; }
        public string Mensaje_Empleado_3 { get; set; }
        public string Mensaje_Empleado_4 { get; set; }
        public string Mensaje_Empleado_5 { get; set; }
        public string Mensaje_Empleado_Particular { get; set; }
        /// <summary>
        /// MensajeTexto and MensajeImagen add one text and one image beside the five numbered
        /// messages.
        /// </summary>
        public string MensajeTexto { get; set; }
        public byte[] MensajeImagen { get; set; }
        public bool? Mostrar_Salario_Hora { get; set; }
        public decimal? Salario_Hora { get; set; }
        /// <summary>
        /// Email, EmailCompany and EmailPersonal take the place of the E_Mail and E_Mail_Personal
        /// names used in Empleados.
        /// </summary>
        public string Email { get; set; }
        public string EmailCompany { get; set; }
        public string EmailPersonal { get; set; }
        public decimal? Salario_Periodo { get; set; }
        /// <summary>
        /// Mostrar_Salario_Periodo is a plain bool, so it is false unless set, while
        /// Mostrar_Salario_Hora is nullable.
        /// </summary>
        public bool Mostrar_Salario_Periodo { get; set; }
        public string Nombre { get; set; }
    }
}
