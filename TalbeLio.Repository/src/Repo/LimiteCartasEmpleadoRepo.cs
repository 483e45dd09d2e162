/*
 * Reads the employee's letter-limit row from the FN_ValidarLimiteCartasEmpleado database function,
 * which CartaCertificadoEmpleado.ValidateGeneration checks before a letter is built.
 */
using TalbeLio.Domain.Entity;
using TalbeLio.Repository.Repo.domain;
using TalbeLio.Utility.CustomException;
using TalbeLio.Utility.UnitWork;
using System;
using System.Linq;

namespace TalbeLio.Repository.Repo
{
    public class LimiteCartasEmpleadoRepo
    {
        public FN_ValidarLimiteCartasEmpleado_Result GetLimitByEmployee(int empresaId, int empleadoId)
        {
            try
            {
                using (var context = new TalbeLioDb())
                {
                    var result = new FN_ValidarLimiteCartasEmpleado_Result();

                    var limites = context.FN_ValidarLimiteCartasEmpleado(empresaId, empleadoId).ToList();

                    // With no rows the caller gets a new, default-valued result instead of null;
                    // otherwise only the first row is used.
                    if (limites == null || limites.Count <= 0) return result;

                    return limites[0];
                }
            }
            catch (Exception ex)
            {
                throw new DomainException(ex);
            }
        }
    }
}
