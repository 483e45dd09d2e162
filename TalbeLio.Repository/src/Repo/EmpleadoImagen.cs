/*
 * Looks up one employee by company number and employee code, rejecting non-positive ids and empty
 * results with plain exceptions and wrapping any repository failure in a DomainException.
 */
using TalbeLio.Domain.Entity;
using TalbeLio.Utility.CustomException;
using System;

namespace TalbeLio.Repository.Repo
{
  public class EmpleadoImagen {

    public Empleados getById(int IdCompania, int IdEmpleado) {
      if (IdCompania <= 0)
      {
        throw new Exception("Debe especificar el ID de empresa");
      }

      if (IdEmpleado <= 0)
      {
        throw new Exception("Debe especificar el ID del empleado");
      }

      Empleados result;

      try
      {
        using (EmpleadoRepo repoEmpleado = new EmpleadoRepo())
        {
          result = repoEmpleado.GetFisrtDefault(x => x.Numero_Compania == IdCompania && x.Codigo_Empleado == IdEmpleado);
        }
      }
      catch (Exception ex)
      {
        throw new DomainException(ex);
      }

      // Checked outside the try, so this not-found exception reaches the caller unwrapped rather
      // than as a DomainException.
      if (result == null)
      {
        throw new Exception("No se encontraron resultados");
      }

      return result;
    }
  }
}
