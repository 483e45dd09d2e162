/*
 * Looks up video URLs for a company and, optionally, a position from VideoRepository and returns
 * both in one VideoResponse, wrapping repository failures in DomainException.
 */
using System;
using TalbeLio.Domain.Entity;
using TalbeLio.Repository.Repo;
using TalbeLio.Utility.Log;
using TalbeLio.Utility.CustomException;

namespace TalbeLio.Repository.use_case
{
    public class VideoUseCase
    {
        /// <summary>
        /// Rows with Tipo_Codigo 1 are matched by company id and rows with Tipo_Codigo 2 by
        /// position id. A posicionId of zero or less skips the second lookup, and a row that is not
        /// found leaves its URL at the response's default.
        /// </summary>
        public VideoResponse get(int empresaId, int posicionId)
        {
            // A non-positive company id fails before the try block, so it is a plain Exception,
            // not a DomainException.
            if (empresaId <= 0)
            {
                throw new Exception("Debe especificar el ID de empresa");
            }

            try
            {
                VideoResponse response = new VideoResponse();
                using (VideoRepository repo = new VideoRepository())
                {
                    var resultCompany = repo.GetFisrtDefault(x => x.Tipo_Codigo == 1 && x.Codigo == empresaId);

                    if (resultCompany != null)
                    {
                        response.institucionUrl = resultCompany.Video;
                    }

                    if (posicionId > 0)
                    {
                        var resultPosicion = repo.GetFisrtDefault(x => x.Tipo_Codigo == 2 && x.Codigo == posicionId);
                        if (resultPosicion != null)
                        {
                            response.posicionUrl = resultPosicion.Video;
                        }

                    }

                    return response;

                }


            }
            catch(Exception e)
            {
                throw new DomainException(e);
            }
        }
    }
}
