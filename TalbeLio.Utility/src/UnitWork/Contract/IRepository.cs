using TalbeLio.Utility.UnitWork.Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace TalbeLio.Utility.UnitWork.Contract
{
    /// <summary>
    /// Entity Framework style repository over one entity type; changes are expected to be saved
    /// through Commit.
    /// </summary>
    public interface IRepository<TEntity> : IDisposable where TEntity : EntityBase
    {
        /// <summary>
        /// Realiza los cambios a digitados 
        /// </summary>
        /// <returns>Retorna un valor verdararo o falso</returns>
        bool Commit();

        /// <summary>
        /// The bool results report success; Save, Create and Update follow the same single and list
        /// pattern.
        /// </summary>
        bool Delete(TEntity entity);
        bool Delete(List<TEntity> entities);
        bool Save(TEntity entity);
        bool Save(List<TEntity> entities);
        bool Create(TEntity entity);
        bool Create(List<TEntity> entities);

        bool Update(TEntity entity);
        bool Update(List<TEntity> entities);

        /// <summary>
        /// Hace un conteo de los registros que estan en tabla <typeparamref name="TEntity"/>
        /// </summary>
        /// <param name="filtro">filtro que se va ha hacer para realizar el conteo de los registros de la tabla <typeparamref name="TEntity"/></param>
        /// <returns></returns>
        int GetCount(Expression<Func<TEntity, bool>> filtro = null);

        /// <summary>
        /// Retorna el id que sigue a en la sencuencia en el que <typeparamref name="TEntity"/>, esta basado
        /// </summary>
        /// <returns>Retorna el id en formato int</returns>
        int GetNextId();
        /// <summary>
        /// Obtiene la entidad que se le pasa, filtrandolo por la clave primaria 
        /// </summary>
        /// <param name="primaryKeys">Claves para attachar la entidad </param>
        /// <returns>Retorna un objeto de tipo <typeparamref name="TEntity"/></returns>
        TEntity GetByPrimaryKey(params object[] primaryKeys);


        /// <summary>
        /// Obtiene la entidad filtrandola por los parametros que se le proporcionan y si no se le pasa parametros retorna el primero
        /// </summary>
        /// <param name="filtro">filtro para aplicar al obtener la entidad</param>
        /// <returns>Retorna obptiene la entidad AsNoTracking</returns>
        TEntity GetFirst(Expression<Func<TEntity, bool>> filtro = null);

        /// <summary>
        /// Ontiene una entidad filtrandola y si no hay datos se determina el default 
        /// </summary>
        /// <param name="filtro">filtro para aplicar al obtener el objeto AsNoTracking</param>
        /// <returns>Retorna un objeto de tipo <typeparamref name="TEntity"/></returns>
        TEntity GetFisrtDefault(Expression<Func<TEntity, bool>> filtro = null);

        /// <summary>
        /// Obtiene la entidad filtrandola por los parametros que se le proporcionan y si no se le pasa parametros retorna una lista completa
        /// </summary>
        /// <param name="filtro">filtro para aplicar al objeto</param>
        /// <param name="ordenarPor">orden para la lista que se manda a llamar</param>
        /// <param name="includes">Parametros de otras clases que poseen relacion en la entity para realizar join</param>
        /// <returns>Retorn un objeto IEnumerable de tipo <typeparamref name="TEntity"/></returns>
        IEnumerable<TEntity> Get(Expression<Func<TEntity, bool>> filtro = null, Func<IQueryable<TEntity>, IOrderedQueryable<TEntity>> ordenarPor = null, params Expression<Func<TEntity, object>>[] includes);

        /// <summary>
        /// Obtiene la entidad filtrandola por los parametros que se le proporcionan y si no se le pasa parametros retorna una lista completa
        /// </summary>
        /// <returns>Retorn un objeto IEnumerable de tipo <typeparamref name="TEntity"/></returns>
        IEnumerable<TEntity> GetList();

        /// <summary>
        /// Paged filter: total receives the full match count before paging; index is the page
        /// number, starting at 0, with size rows per page (default 50), e.g. index 2 and size 50
        /// return rows 100 to 149.
        /// </summary>
        IEnumerable<TEntity> Filter(Expression<Func<TEntity, bool>> filter, out int total, int index = 0, int size = 50, params Expression<Func<TEntity, object>>[] includes);
    }
}
