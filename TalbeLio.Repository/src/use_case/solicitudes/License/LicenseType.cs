/*
 * Builds the choices a leave request needs: the reasons flagged for licenses, sorted by
 * description, and the license types that match one employee. GetAll loads the reasons first, then
 * finds the employee by company and employee code, and uses that employee's internal company and
 * salary type to filter the license types. Any exception on the way is wrapped in a
 * DomainException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TalbeLio.Domain.Entity;
using TalbeLio.Repository.Repo;
using TalbeLio.Utility.CustomException;

namespace TalbeLio.Repository.use_case.Solicitudes.License
{
    public class LicenseType
    {
        /// <summary>
        /// Filled on every successful call, even when the employee is not found.
        /// </summary>
        public List<Motivo> Motivos { get; set; }
        public List<Tipos_Licencias> TipoLicencia { get; set; }
        
    }
    public class LicenseTypeMotive
    {
        public LicenseType GetAll(int companyId, int employeeId)
        {
            try
            {
                var licenseType = new LicenseType();
                
                //get motives available licenses
                using (var motivoRepository = new MotivoRepository())
                {
                    // The explicit cast throws InvalidCastException if Get returns anything other
                    // than a List, and the catch below turns that into a DomainException.
                    licenseType.Motivos = (List<Motivo>)motivoRepository.Get(x => x.Licencias == true, q => q.OrderBy(s => s.Descripcion));

                }
                using (var repoEmployee = new EmpleadoRepo())
                {
                    var employeeEntity = repoEmployee.GetFisrtDefault(x => x.Numero_Compania == companyId && x.Codigo_Empleado == employeeId);
                    // An unknown employee yields an empty type list rather than null, so callers
                    // can iterate it directly; the reasons are still returned.
                    if (employeeEntity == null)
                    {
                        licenseType.TipoLicencia = new List<Tipos_Licencias>();
                        return licenseType;
                    }
                    //get licenses type available
                    using (var tipoLicencia = new TipoLicenciaRepo())
                    {
                        // The filter uses the employee's Compania_Interna, not the companyId
                        // argument, so the two can differ.
                        licenseType.TipoLicencia = (List<Tipos_Licencias>)tipoLicencia.Get(x =>
                            x.Compania == employeeEntity.Compania_Interna
                            && x.Tipo_Asalariado == employeeEntity.Tipo_Asalariado
                        );
                    }
                }
                return licenseType;

            }
            catch (Exception e)
            {

                // The original exception is passed into the DomainException, so the cause stays
                // attached.
                throw new DomainException(e);
            }
        }
    }
}
