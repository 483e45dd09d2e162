/*
 * Fetches one company's general parameters row by Compania_Codigo and passes on the
 * GetFisrtDefault result unchanged, which other callers here test for null when no row exists;
 * failures become DomainException.
 */
using TalbeLio.Domain.Entity;
using TalbeLio.Repository.Repo;
using TalbeLio.Utility.CustomException;
using System;

namespace TalbeLio.Repository.use_case
{
    public class ParametrosGeneralesUseCase
    {
        public Parametros_Generales GetByCompanyId(int companyId)
        {
            try
            {
                using(ParametroGeneralesRepo repo = new ParametroGeneralesRepo())
                {
                    Parametros_Generales entity = repo.GetFisrtDefault(x => x.Compania_Codigo == companyId);
                    return entity;
                }
            }catch(Exception ex)
            {
                throw new DomainException(ex);
            }
        }
    }
}
