using TalbeLio.Utility.UnitWork.Contract;
using TalbeLio.Utility.UnitWork.Entity;
using TalbeLio.Utility.UnitWork.Sql;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Linq;
using System.Linq.Expressions;

namespace TalbeLio.Utility.UnitWork
{
    /// <summary>
    /// Entity Framework repository over the context that each derived repository sets in contexto.
    /// Save, Create, Update and Delete save their change at once.
    /// </summary>
    public class Repository<TEntity> : IRepository<TEntity>, ISql<TEntity>, IDisposable where TEntity : EntityBase
    {
        protected DbContext contexto;

        private DbSet<TEntity> Tabla => contexto.Set<TEntity>();

        private IQueryable<TEntity> Query(Expression<Func<TEntity, bool>> filtro, Expression<Func<TEntity, object>>[] includes = null)
        {
            // No-tracking reads: returned entities are detached, and changes to them persist only
            // through Update.
            IQueryable<TEntity> query = Tabla.AsNoTracking();
            foreach (var include in includes ?? new Expression<Func<TEntity, object>>[0])
            {
                query = query.Include(include);
            }
            return filtro == null ? query : query.Where(filtro);
        }

        public bool Commit()
        {
            // SaveChanges never returns below 0, so Commit is true even with nothing to save;
            // failures throw.
            return contexto.SaveChanges() >= 0;
        }

        public bool Delete(TEntity entity)
        {
            return Delete(new List<TEntity> { entity });
        }

        public bool Delete(List<TEntity> entities)
        {
            entities.ForEach(x => contexto.Entry(x).State = EntityState.Deleted);
            // False when no row changed, as for an empty list; the same holds for Create and
            // Update.
            return contexto.SaveChanges() > 0;
        }

        public bool Save(TEntity entity)
        {
            // Always inserts; an entity that already exists is not updated.
            return Create(entity);
        }

        public bool Save(List<TEntity> entities)
        {
            return Create(entities);
        }

        public bool Create(TEntity entity)
        {
            return Create(new List<TEntity> { entity });
        }

        public bool Create(List<TEntity> entities)
        {
            Tabla.AddRange(entities);
            return contexto.SaveChanges() > 0;
        }

        public bool Update(TEntity entity)
        {
            return Update(new List<TEntity> { entity });
        }

        public bool Update(List<TEntity> entities)
        {
            // Marks every property modified, so the whole row is written, including properties the
            // caller left unset.
            entities.ForEach(x => contexto.Entry(x).State = EntityState.Modified);
            return contexto.SaveChanges() > 0;
        }

        public int GetCount(Expression<Func<TEntity, bool>> filtro = null)
        {
            return Query(filtro).Count();
        }

        public int GetNextId()
        {
            // Count of all rows plus one: 3 rows give 4.
            return GetCount() + 1;
        }

        public TEntity GetByPrimaryKey(params object[] primaryKeys)
        {
            // Find looks in the context first and gives null when no row matches; unlike the other
            // reads, its result is tracked.
            return Tabla.Find(primaryKeys);
        }

        public TEntity GetFirst(Expression<Func<TEntity, bool>> filtro = null)
        {
            // Throws InvalidOperationException when nothing matches; GetFisrtDefault gives null
            // instead.
            return Query(filtro).First();
        }

        public TEntity GetFisrtDefault(Expression<Func<TEntity, bool>> filtro = null)
        {
            return Query(filtro).FirstOrDefault();
        }

        public IEnumerable<TEntity> Get(Expression<Func<TEntity, bool>> filtro = null, Func<IQueryable<TEntity>, IOrderedQueryable<TEntity>> ordenarPor = null, params Expression<Func<TEntity, object>>[] includes)
        {
            var query = Query(filtro, includes);
            return (ordenarPor == null ? query : ordenarPor(query)).ToList();
        }

        public IEnumerable<TEntity> GetList()
        {
            return Tabla.AsNoTracking().ToList();
        }

        public IEnumerable<TEntity> Filter(Expression<Func<TEntity, bool>> filter, out int total, int index = 0, int size = 50, params Expression<Func<TEntity, object>>[] includes)
        {
            var query = Query(filter, includes);
            // total counts every match, before paging.
            total = query.Count();
            // Skip and Take run in memory after AsEnumerable, so every match is loaded; index 2
            // with size 50 gives rows 100 to 149.
            return query.AsEnumerable().Skip(index * size).Take(size).ToList();
        }

        public IEnumerable<TEntity> GetSqlQuery(string consultaSql, List<SqlParameter> sqlParameter)
        {
            // Rows read through raw SQL are not tracked by the context.
            return contexto.Database.SqlQuery<TEntity>(consultaSql, sqlParameter.ToArray()).ToList();
        }

        public int ExecuteSqlQuery(string comandoSql, List<SqlParameter> sqlParameter)
        {
            return contexto.Database.ExecuteSqlCommand(comandoSql, sqlParameter.ToArray());
        }

        public void Dispose()
        {
            // The repository owns contexto and disposes it.
            contexto?.Dispose();
        }
    }
}
