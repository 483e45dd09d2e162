/*
 * Turns an exception into a user-facing message: known data-access exception types are unwrapped
 * to their inner client SqlException and passed to SqlException.Mensaje, and any other type yields
 * ex.Message unchanged.
 */
using System;

namespace TalbeLio.Utility.CustomException
{
    class MessageException
    {
        public const string ELIMINADATOS = "El registro no se puede eliminar, existen datos vinculado a este";
        public const string EXITEDATOS = "";
        public const string DBNOACTUALIZADA = "Base de datos no actualizada";
        
        public static string Obtener(Exception ex)
        {
            string NombreException = ex.GetType().ToString();

            // Matches on the runtime type's full name, so those types need not be referenced here;
            // the SqlException sits one or two InnerException hops deep depending on the type.
            switch (NombreException)
            {
                // SqlException here is the sibling class in this namespace, not the client type,
                // which is why the casts use the fully qualified name.
                case ExcepcionType.SqlException :
                    // Ejemplo Data Source=
                    return SqlException.Mensaje((System.Data.SqlClient.SqlException)ex);
                case ExcepcionType.UpdateException:
                    // EF Saves
                    return SqlException.Mensaje((System.Data.SqlClient.SqlException)ex.InnerException.InnerException);
                case ExcepcionType.EntityException:
                    // EF Lazy Initialization
                    return SqlException.Mensaje((System.Data.SqlClient.SqlException)ex.InnerException);
                case ExcepcionType.EntityUpdateException:
                    return SqlException.Mensaje((System.Data.SqlClient.SqlException)ex.InnerException.InnerException);
                case ExcepcionType.CommandExecutionException:
                    return SqlException.Mensaje((System.Data.SqlClient.SqlException)ex.InnerException);
                default:
                    return ex.Message;
            }
        }
    }
}
