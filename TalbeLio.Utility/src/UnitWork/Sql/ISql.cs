using TalbeLio.Utility.UnitWork;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace TalbeLio.Utility.UnitWork.Sql
{
    /// <summary>
    /// Raw SQL access returning TEntidad rows; values go in as SqlParameter, never spliced into the
    /// text.
    /// </summary>
    public interface ISql<TEntidad>
    {
        /// <summary>
        /// Consulta sql con paramentros
        /// </summary>
        /// <param name="consultaSql">"Select * from dataBase.tabla Where Id_Campo = @PARAMETER param1 and Where Id_Campo2 = @PARAMETER param2"</param>
        /// <param name="sqlParameter">Lista de parametros SqlParameter que se definen en el system</param>
        /// <returns>Retorna lista de tipo IEnumerable entidad que se define en la clase</returns>
        IEnumerable<TEntidad> GetSqlQuery(string consultaSql, List<SqlParameter> sqlParameter);

        /// <summary>
        /// Funcion para modificar datos de la base de datos 
        /// </summary>
        /// <param name="comandoSql">Sql para modificar Update dataBase.tabla set campo_id = @PARAMETER campo where campo = @PARAMETER campo</param>
        /// <param name="sqlParameter">Lista de parametros que se le envian al SQL, SqlParameter</param>
        /// <returns>Retorna cantidad de registros afectados tipo int</returns>
        int ExecuteSqlQuery(string comandoSql, List<SqlParameter> sqlParameter);
    }
}
