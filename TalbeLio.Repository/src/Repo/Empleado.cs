/*
 * Builds an Employee view of one employee from up to three reads, in this order: the employee row
 * from EmpleadoRepo, the company welcome message from MensajeBienvenidaRepository, and the salary
 * fields of the latest Volante_Pago row. Each read uses its own repository in its own using block.
 * The welcome message is keyed by the mapped Compania_Interna, so the employee lookup must succeed
 * first. GetEmail falls back to the personal address only when the company's Parametros_Generales
 * allow it.
 */
using TalbeLio.Domain.Entity;
using TalbeLio.Utility.CustomException;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Linq.Expressions;

namespace TalbeLio.Repository.Repo
{
    public class Empleado
    {
        /// <summary>
        /// IDs of 0 or below throw at once as a plain Exception, before any query and outside the
        /// DomainException wrapping below.
        /// </summary>
        public Employee getById(int IdCompania, int IdEmpleado, bool inclirMensajes = true, bool statusValid = false, bool emailValid = false)
        {
            if (IdCompania <= 0) { throw new Exception("Debe especificar el ID de empresa"); }
            if (IdEmpleado <= 0) { throw new Exception("Debe especificar el ID del empleado"); }

            Employee employee = new Employee();
            try
            {
                using (var db = new EmpleadoRepo())
                {
                    // Without statusValid any Estatus matches; with it only "A" rows do, so an
                    // inactive employee yields "No se encontraron resultados".
                    var empleado = statusValid ? db.GetFisrtDefault(x => x.Numero_Compania == IdCompania && x.Codigo_Empleado == IdEmpleado && x.Estatus == "A") : db.GetFisrtDefault(x => x.Numero_Compania == IdCompania && x.Codigo_Empleado == IdEmpleado);

                    if (empleado == null)
                    {
                        throw new Exception("No se encontraron resultados");
                    }

                    // Empleado_Nombre joins code and name with " - " (Codigo_Empleado 1024 gives
                    // "1024 - " then the name), while Nombre keeps the bare name; Salario_Periodo
                    // starts at 0 until the pay stub below fills it.
                    employee = new Employee()
                    {
                        Numero_Compania = empleado.Numero_Compania,
                        Codigo_Empleado = empleado.Codigo_Empleado,
                        Foto = empleado.Foto,
                        Posicion_Codigo = empleado.Posicion_Codigo,
                        Posicion_Descripcion = empleado.Posicion_Descripcion,
                        Compania_Interna = empleado.Compania_Interna,
                        Sexo = empleado.Sexo,
                        Cedula = empleado.Cedula,
                        Supervisor_Codigo = empleado.Supervisor_Codigo,
                        Empleado_Nombre = empleado.Codigo_Empleado.ToString() + " - " + empleado.Empleado_Nombre,
                        Facilidad_Codigo = empleado.Facilidad_Codigo,
                        Facilidad_Descripcion = empleado.Facilidad_Descripcion,
                        Fecha_Ingreso = empleado.Fecha_Ingreso,
                        Fecha_Nacimiento = empleado.Fecha_Nacimiento,
                        Clase_Empleado_Codigo = empleado.Clase_Empleado_Codigo,
                        Clase_Empleado = empleado.Clase_Empleado,
                        Nivel_Codigo = empleado.Nivel_Codigo,
                        Nivel = empleado.Nivel,
                        Clasificacion_Codigo = empleado.Clasificacion_Codigo,
                        Clasificacion = empleado.Clasificacion,
                        Id_Departamento = empleado.Id_Departamento,
                        Departamento = empleado.Departamento,
                        Salario_Base = empleado.Salario_Base,
                        Mensaje_Empleado_1 = empleado.Mensaje_Empleado_1,
                        Mensaje_Empleado_2 = empleado.Mensaje_Empleado_2,
                        Mensaje_Empleado_3 = empleado.Mensaje_Empleado_3,
                        Mensaje_Empleado_4 = empleado.Mensaje_Empleado_4,
                        Mensaje_Empleado_5 = empleado.Mensaje_Empleado_5,
                        Mensaje_Empleado_Particular = empleado.Mensaje_Empleado_Particular,
                        Mostrar_Salario_Hora = empleado.Mostrar_Salario_Hora,
                        Salario_Hora = empleado.Salario_Hora,
                        EmailCompany = empleado.E_Mail,
                        EmailPersonal = empleado.E_Mail_Personal,
                        Salario_Periodo = default(decimal),
                        Nombre = empleado.Empleado_Nombre
                    };

                    if (emailValid)
                    {
                        // GetEmail reads the EmailCompany and EmailPersonal values just mapped, so
                        // it must run after the mapping; without emailValid, Email stays unset.
                        employee.Email = GetEmail(employee);
                    }
                }

                if (inclirMensajes)
                {
                    using (var db = new MensajeBienvenidaRepository())
                    {
                        // Looked up by Compania_Interna, not IdCompania; with no row, MensajeTexto
                        // and MensajeImagen stay unset.
                        var mensajeBienvenida = db.GetFisrtDefault(x => x.Numero_Compania == employee.Compania_Interna);

                        if (mensajeBienvenida != null)
                        {
                            employee.MensajeTexto = mensajeBienvenida.Texto;
                            employee.MensajeImagen = mensajeBienvenida.Imagen;
                        }
                    }
                }

                // Obtener el salario del último volante de pago del empleado
                using (var db = new VolantePagoRepo())
                {
                    List<SqlParameter> parametros = new List<SqlParameter>
                    {
                        new SqlParameter("@companyId", IdCompania),
                        new SqlParameter("@empleadoId", IdEmpleado)
                    };

                    // TOP 1 with ORDER BY Id DESC takes the pay stub with the highest Id as the
                    // latest.
                    var volante = db.GetSqlQuery(
                        "SELECT top 1 * FROM Volante_Pago WHERE IdCompania = @companyId AND Codigo_Empleado = @empleadoId ORDER BY Id DESC",
                        parametros).ToList();

                    if (volante != null && volante.Count > 0)
                    {
                        // Null columns fall back to 0 and false; with no pay stub at all,
                        // Salario_Periodo keeps the 0 set during mapping.
                        employee.Salario_Periodo = volante[0].Salario_Periodo ?? 0.0M;
                        employee.Mostrar_Salario_Periodo = volante[0].Mostrar_Salario_Periodo ?? false;
                    }
                }
            }
            catch (Exception ex)
            {
                // Every failure above, including the not-found case, reaches the caller wrapped in
                // DomainException.
                throw new DomainException(ex);
            }

            // Thrown outside the try, so this check reaches the caller as a plain Exception.
            if (employee.Codigo_Empleado <= 0)
            {
                throw new Exception("No se encontraron resultados");
            }

            return employee;
        }

        /// <summary>
        /// A non-empty EmailCompany wins; otherwise the company flag
        /// correo_personal_cuando_corporativo_sea_nulo decides: true returns EmailPersonal, false
        /// or missing returns null. A whitespace-only company address counts as non-empty.
        /// </summary>
        private string GetEmail(Employee employee)
        {
            try
            {
                if (employee.EmailCompany != null && !employee.EmailCompany.Equals(""))
                {
                    return employee.EmailCompany;
                }

                using (var repoPar = new Repo.ParametroGeneralesRepo())
                {
                    bool correoPersonal = false;
                    // A null Compania_Interna is looked up as company code 0.
                    var par = repoPar.GetFisrtDefault(x => x.Compania_Codigo == (employee.Compania_Interna ?? 0));
                    if (par != null)
                    {
                        correoPersonal = par.correo_personal_cuando_corporativo_sea_nulo ?? false;
                    }

                    return (correoPersonal) ? employee.EmailPersonal : null;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
