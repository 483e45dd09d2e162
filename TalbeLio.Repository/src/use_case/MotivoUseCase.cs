/*
 * Returns the Motivo rows for a requested type, sorted by Descripcion. Types 1 and 2 both select
 * rows with Permisos set to true, any other positive type yields an empty list, and a type of zero
 * or less is rejected.
 */
using TalbeLio.Domain.Entity;
using TalbeLio.Repository.Repo;
using TalbeLio.Utility.CustomException;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TalbeLio.Repository.use_case
{
    public class MotivoUseCase
    {
        public List<Motivo> GetByType(int motivoType)
        {
            // This is thrown before the try, so it reaches the caller as a plain Exception and not
            // as a DomainException.
            if(motivoType <= 0)
            {
                throw new Exception("Debe especificar el tipo de motivo");
            }

            try
            {
                using(MotivoRepository repo = new MotivoRepository())
                {
                    switch (motivoType)
                    {
                        case 1:
                            return (List<Motivo>)repo.Get(x => x.Permisos == true, q => q.OrderBy(s => s.Descripcion));
                        case 2:
                            return (List<Motivo>)repo.Get(x => x.Permisos == true, q => q.OrderBy(s => s.Descripcion));
                        default:
                            return new List<Motivo>();
                    }
                }
            }catch(Exception ex)
            {
                throw new DomainException(ex);
            }
        }
    }
}
