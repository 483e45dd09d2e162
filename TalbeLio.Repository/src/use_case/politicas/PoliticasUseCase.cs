/*
 * Lists the active policies that apply to an employee and fetches single policies with their PDF.
 * GetAll loads the employee by code and company and takes its internal company, type, class and
 * position. It counts subordinates to decide supervisor status, passes these values as parameters
 * to a raw SQL audience filter, and maps the rows to id, title and date. GetById returns an empty
 * response when nothing matches. Both methods wrap failures in DomainException.
 */
using TalbeLio.Domain.Entity;
using TalbeLio.Repository.Repo;
using TalbeLio.Utility.CustomException;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace TalbeLio.Repository.use_case.politicas
{
    public class PoliticasUseCase
    {
        public List<PoliticasResponse> GetAll(int employeeId, int companyId)
        {
            try
            {
                // Missing employee fields become 0 below. A field of 0 matches only audience lists
                // that are blank or contain 0.
                int positionCode = 0, internalCompany = 0, employeeType = 0, classCode = 0;
                bool isSupervisor = false;

                // Obtener perfil del empleado (empresa interna, posición, tipo, clase)
                using (var empleadoRepo = new EmpleadoRepo())
                {
                    Empleados employee = empleadoRepo.GetFisrtDefault(
                        x => x.Codigo_Empleado == employeeId && x.Numero_Compania == companyId);

                    // The exception thrown here is caught below and rethrown as DomainException.
                    if (employee == null)
                    {
                        throw new Exception("Empleado no encontrado");
                    }

                    // Internal company, not the companyId argument, is what AudienciaCompania
                    // lists are compared against.
                    internalCompany = employee.Compania_Interna ?? 0;
                    positionCode = employee.Posicion_Codigo ?? 0;
                    classCode = employee.Clase_Empleado_Codigo ?? 0;
                    employeeType = employee.Tipo_Empleado_Codigo ?? 0;

                    // ¿Es supervisor? El empleado es supervisor si hay al menos 1 subordinado
                    isSupervisor = empleadoRepo.GetCount(
                        x => x.Numero_Compania == companyId && x.Supervisor_Codigo == employee.Codigo_Empleado) > 0;
                }

                // Consultar políticas vigentes y filtrar por audiencia
                List<Politicas> policies = new List<Politicas>();

                // Audience lists are comma-separated ids. Example: "3, 7,12" becomes ",3,7,12,"
                // once spaces are removed and commas are added around it. Employee type 7 then
                // finds ",7,", while type 1 does not match inside 12.
                using (var politicaRepo = new PoliticaRepo())
                {
                    // Políticas vigentes: se filtra por activo = 1
                    // Se arbitra por cada campo Audiencia* comparando contra los valores del empleado
                    // Si el campo Audiencia* es NULL o vacío → aplica a todos
                    string query = @"SELECT p.* FROM    dbo.Politicas AS p
                        WHERE   p.Activo = 1
                            AND (
                                p.AudienciaCompania IS NULL OR p.AudienciaCompania = '' OR
                                CHARINDEX(',' + CAST(@CompanyInternal AS VARCHAR(20)) + ',',
                                            ',' + REPLACE(ISNULL(p.AudienciaCompania, ''), ' ', '') + ',') > 0
                            )
                            AND (
                                p.AudienciaTipoEmpleado IS NULL OR p.AudienciaTipoEmpleado = '' OR
                                CHARINDEX(',' + CAST(@EmployeeType AS VARCHAR(20)) + ',',
                                            ',' + REPLACE(ISNULL(p.AudienciaTipoEmpleado, ''), ' ', '') + ',') > 0
                            )
                            AND (
                                p.AudienciaClaseEmpleado IS NULL OR p.AudienciaClaseEmpleado = '' OR
                                CHARINDEX(',' + CAST(@Clase AS VARCHAR(20)) + ',',
                                            ',' + REPLACE(ISNULL(p.AudienciaClaseEmpleado, ''), ' ', '') + ',') > 0
                            )
                            AND (
                                p.AudienciaPosicion IS NULL OR p.AudienciaPosicion = '' OR
                                CHARINDEX(',' + CAST(@Position AS VARCHAR(20)) + ',',
                                            ',' + REPLACE(ISNULL(p.AudienciaPosicion, ''), ' ', '') + ',') > 0
                            )
                            AND (
                                p.SoloSupervisor IS NULL OR p.SoloSupervisor = 0 OR @IsSupervisor = 1
                            )
                        ORDER BY p.Fecha_Registro;";

                    // The employee's values go in as SQL parameters, not as text in the query.
                    // IsSupervisor is sent as 1 or 0, so a policy with SoloSupervisor = 1 is
                    // returned only when the employee has at least one subordinate.
                    List<SqlParameter> parameters = new List<SqlParameter>()
                    {
                        new SqlParameter("@CompanyInternal", internalCompany),
                        new SqlParameter("@EmployeeType", employeeType),
                        new SqlParameter("@Clase", classCode),
                        new SqlParameter("@Position", positionCode),
                        new SqlParameter("@IsSupervisor", isSupervisor ? 1 : 0)
                    };

                    // Rows arrive oldest first, because the query orders by Fecha_Registro.
                    policies = politicaRepo.GetSqlQuery(query, parameters).ToList();
                }

                // Convertir a respuesta
                List<PoliticasResponse> response = new List<PoliticasResponse>();
                // List entries leave out Archivo, so no PDF is loaded here; GetById returns it.
                foreach (Politicas p in policies)
                {
                    response.Add(new PoliticasResponse
                    {
                        Id = p.Codigo,
                        Title = p.Titulo,
                        Fecha = p.Fecha_Registro
                    });
                }

                return response;
            }
            catch (Exception ex)
            {
                throw new DomainException(ex);
            }
        }

        public PoliticasResponse GetById(int politicaId)
        {
            try
            {
                using (var politicaRepo = new PoliticaRepo())
                {
                    Politicas policy = politicaRepo.GetFisrtDefault(x => x.Codigo == politicaId);
                    // A missing policy gives a default-constructed response rather than null or an
                    // exception.
                    if (policy == null)
                    {
                        return new PoliticasResponse();
                    }

                    // Unlike GetAll, this response includes the policy's PDF.
                    return new PoliticasResponse
                    {
                        Id = policy.Codigo,
                        Title = policy.Titulo,
                        Fecha = policy.Fecha_Registro,
                        Archivo = policy.ArchivoPDF
                    };
                }
            }
            catch (Exception ex)
            {
                throw new DomainException(ex);
            }
        }
    }
}
