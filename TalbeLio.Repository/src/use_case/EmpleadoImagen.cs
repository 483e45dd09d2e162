/*
 * Builds one employee's profile view for a company by copying fields from the employee row, then
 * adding the welcome message of the employee's internal company and the period salary from the
 * newest pay slip. The three lookups run in order, each on its own repository, and the second one
 * needs Compania_Interna filled in by the first. Repository failures come out as DomainException,
 * while ids of zero or less are rejected before any query runs.
 */
using TalbeLio.Domain.Entity;
using TalbeLio.Repository.Repo;
using TalbeLio.Utility.CustomException;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace TalbeLio.Repository.use_case
{
    public  class EmpleadoImagen
    {
        public EmployeeImage getById(int IdCompania, int IdEmpleado)
        {
            // These checks sit outside the try, so a zero or negative id comes out as a plain
            // Exception rather than a DomainException.
            if (IdCompania <= 0)
            {
                throw new Exception("Debe especificar el ID de empresa");
            }

            if(IdEmpleado <= 0)
            {
                throw new Exception("Debe especificar el ID del empleado");
            }

            EmployeeImage employee = new EmployeeImage();

            try
            {
               using(EmpleadoRepo repo = new EmpleadoRepo())
                {
                    Empleados data = repo.GetFisrtDefault(x => x.Numero_Compania == IdCompania && x.Codigo_Empleado == IdEmpleado);
                    if(data == null)
                    {
                        // This not-found error is inside the try, so the caller receives it
                        // wrapped in a DomainException.
                        throw new Exception("No se encontraron resultados");
                    }

                    employee.Codigo_Empleado = data.Codigo_Empleado;
                    employee.Compania_Interna = data.Compania_Interna;
                    employee.Foto = data.Foto;
                    employee.Numero_Compania = data.Numero_Compania;
                    employee.Posicion_Codigo = data.Posicion_Codigo;
                    employee.Posicion_Descripcion = data.Posicion_Descripcion;
                    employee.Sexo = data.Sexo;
                    employee.Supervisor_Codigo = data.Supervisor_Codigo;
                }

                using (MensajeBienvenidaRepository repo = new MensajeBienvenidaRepository())
                {
                    // The message is matched on the employee's Compania_Interna, not on
                    // IdCompania, and a missing message is not an error: both message fields are
                    // simply left unset.
                    MIA_Mensaje_Bienvenida_Autoservicio data = repo.GetFisrtDefault(x => x.Numero_Compania == employee.Compania_Interna);
                    if (data != null)
                    {
                        employee.MensajeTexto = data.Texto;
                        employee.MensajeImagen = data.Imagen;
                    }
                }

                using (VolantePagoRepo repo = new VolantePagoRepo())
                {
                    List<SqlParameter> parameters = new List<SqlParameter>()
                    {
                        new SqlParameter("companyId", IdCompania),
                        new SqlParameter("empleadoId", IdEmpleado)
                    };
                    // Ordering by Id descending with top 1 picks the newest pay slip, and with no
                    // slip the salary fields keep their defaults. A null Salario_Periodo or
                    // Mostrar_Salario_Periodo becomes its type default through GetValueOrDefault.
                    List<Volante_Pago> lista = repo.GetSqlQuery("SELECT top 1 * FROM Volante_Pago WHERE IdCompania = @companyId AND Codigo_Empleado = @empleadoId ORDER BY Id DESC", parameters).ToList();
                    if(lista != null && lista.Count > 0)
                    {
                        employee.Salario_Periodo = lista[0].Salario_Periodo.GetValueOrDefault();
                        employee.Mostrar_Salario_Periodo = lista[0].Mostrar_Salario_Periodo.GetValueOrDefault();
                    }
                }

            }catch (Exception ex)
            {
                throw new DomainException(ex);
            }

            // This runs only after the employee lookup succeeded and rejects a stored
            // Codigo_Empleado of zero or less, again as a plain Exception.
            if(employee.Codigo_Empleado <= 0)
            {
                throw new Exception("No se encontraron resultados");
            }
            return employee;
        }
    }
}
