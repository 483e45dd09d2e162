/*
 * Maps the first SqlError of a client SqlException to a fixed message when its number is listed in
 * ExcepcionNumberError, and otherwise to that error's own text.
 */
using System;
using System.Data.SqlClient;

namespace TalbeLio.Utility.CustomException
{
    class SqlException
    {
        public static string Mensaje(System.Data.SqlClient.SqlException sqlEx)
        {
            if (sqlEx == null) return "";
            if (sqlEx.Errors == null) return "";

            // Every case returns, so only the first error is examined; the final return is reached
            // only when Errors is empty.
            for(int i = 0; i < sqlEx.Errors.Count; i ++)
            {
                int numeroError = sqlEx.Errors[i].Number;

                // Enum.Parse accepts any numeric string, so a number missing from the enum, e.g.
                // 50000, becomes an unnamed value and reaches the default branch.
                ExcepcionNumberError excepcion = (ExcepcionNumberError)Enum.Parse(typeof(ExcepcionNumberError), numeroError.ToString());

                switch (excepcion)
                {
                    case ExcepcionNumberError.ELIMINA:
                        return MessageException.ELIMINADATOS;
                    case ExcepcionNumberError.EXISTE:
                        return MessageException.EXITEDATOS;
                    case ExcepcionNumberError.CAMPO_INVALIDO:
                        return MessageException.DBNOACTUALIZADA;
                    default:
                        return sqlEx.Errors[i].Message;
                }
            }

            return "";
        }
    }
}
