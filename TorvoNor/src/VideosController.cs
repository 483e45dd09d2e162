/*
 * Returns videos for a company and position through VideoUseCase.get; both ids come from the
 * request object, which Web API binds from the body as a complex type.
 */
using TalbeLio.Domain.Entity;
using TalbeLio.Repository.use_case;
using TalbeLio.Utility.CustomException;
using TorvoNor.Models;
using System;
using System.Web.Http;

namespace TorvoNor.Controllers
{
    [Authorize]
    [RoutePrefix("api/videos")]
    public class VideosController : ApiController
    {
        public IHttpActionResult Get(VideoRequest request)
        {
            try
            {
                VideoUseCase repo = new VideoUseCase();
                // Exceptions of either kind become 500.
                return Ok(repo.get(request.empresaId,request.posicionId));
            }
            catch (DomainException ex)
            {
                return InternalServerError(ex);
            }
            catch (Exception ex)
            {

                return InternalServerError(ex);
            }
        }

    }
}
