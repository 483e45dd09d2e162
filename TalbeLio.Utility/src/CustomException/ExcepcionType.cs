/*
 * Full type names that MessageException.Obtener compares with ex.GetType().ToString(); the match
 * is exact, so derived exception types fall to its default branch.
 */
namespace TalbeLio.Utility.CustomException
{
    class ExcepcionType
    {
        public const string SqlException = "System.Data.SqlClient.SqlException";
        public const string UpdateException = "System.Data.UpdateException";
        public const string EntityException = "System.Data.EntityException";
        public const string EntityUpdateException = "System.Data.Entity.Infrastructure.DbUpdateException";
        public const string CommandExecutionException = "System.Data.EntityCommandExecutionException";
    }
}
