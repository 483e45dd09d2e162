/*
 * Finds the Definicion_Posicion record for an employee. It reads the employee's internal company
 * and position code, then checks that company's Parametros_Generales to decide whether class,
 * level and classification also take part in the match. When they don't, those three keys stay 0,
 * and the final lookup always filters on all five keys.
 */
using TalbeLio.Domain.Entity;
using TalbeLio.Repository.Repo;
using TalbeLio.Utility.CustomException;
using System;

namespace TalbeLio.Repository.use_case
{
    public class DescripcionPuesto
    {
        public Definicion_Posicion getPositionFile(int companyId, int employeeId)
        {
            int position = 0;
            int clase = 0;
            int nivel = 0;
            int clasificacion = 0;
            int companyInternal = 0;
            Definicion_Posicion positionFile = null;
            Empleados emp = null;
            try
            {
                using (EmpleadoRepo empleadoRepo = new EmpleadoRepo())
                {
                    emp = empleadoRepo.GetFisrtDefault(x => x.Codigo_Empleado == employeeId && x.Numero_Compania == companyId);
                    // Thrown inside the try, so callers see it wrapped in DomainException.
                    if (emp == null)
                    {
                        throw new Exception("Empleado no encontrado");
                    }

                    // A null internal company or position becomes 0 and is still used in the
                    // lookups below.
                    companyInternal = emp.Compania_Interna ?? 0;
                    position = emp.Posicion_Codigo ?? 0;
                }

                bool usarPosicionClaseNivelClasificacion = false;
                using (ParametrosPosicionRepo parametrosPosicionRepo = new ParametrosPosicionRepo())
                {
                    Parametros_Generales parametrosGenerales = parametrosPosicionRepo.GetFisrtDefault(x => x.Compania_Codigo == companyInternal);
                    if (parametrosGenerales != null)
                    {
                        // Only a stored value of exactly 1 enables the extra keys; null, 0 or any
                        // other number leaves them at 0.
                        usarPosicionClaseNivelClasificacion = (parametrosGenerales.Tomar_Definicion_Posicion_Clasificacion ?? 0) == 1;
                    }
                }

                if (usarPosicionClaseNivelClasificacion)
                {
                    clase = emp.Clase_Empleado_Codigo ?? 0;
                    nivel = emp.Nivel_Codigo ?? 0;
                    clasificacion = emp.Clasificacion_Codigo ?? 0;
                }

                using (DefinicionPosicionRepo repoDefinicionPosicionRepo = new DefinicionPosicionRepo())
                {
                    // Example: with the flag off, an employee in internal company 4 with position
                    // 12 matches only a definition with company 4, position 12, and class, level
                    // and classification all 0.
                    positionFile = repoDefinicionPosicionRepo.GetFisrtDefault(x => x.Compania_Codigo == companyInternal
                    && x.Posicion_Codigo == position && x.Clase_Empleado_Codigo == clase && x.Nivel_Codigo == nivel && x.Clasificacion_Codigo == clasificacion);

                }
            }
            catch (Exception e)
            {
                throw new DomainException(e);

            }
            // Checked after the try, so a missing definition surfaces as a plain Exception, not a
            // DomainException.
            if (positionFile == null)
            {
                throw new Exception("No tienes Descripción de Puesto");
            }
            return positionFile;
        }
    }
}
