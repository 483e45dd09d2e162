/*
 * Error numbers that SqlException.Mensaje maps to fixed user-facing messages.
 */
namespace TalbeLio.Utility.CustomException
{
    enum ExcepcionNumberError
    {
        ELIMINA = 547,
        EXISTE = 2601,
        CAMPO_INVALIDO = 207
    }
}
