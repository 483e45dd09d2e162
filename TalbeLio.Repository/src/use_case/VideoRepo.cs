/*
 * Declares an internal class VideoRepo that has no members.
 */
using TalbeLio.Utility.Log;
using TalbeLio.Domain.Entity;
using TalbeLio.Repository.Repo;
using TalbeLio.Utility.CustomException;
using TalbeLio.Utility.File;

namespace TalbeLio.Repository.use_case
{
    class VideoRepo
    {

    }
}
