using AdditionalMobile.Core.Repository;
using SQLite;
using SyleBex.Model;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace SyleBex.Repository
{
    /// <summary>
    /// IBaseRepository on the app's single SQLite database (DatabaseContext.Connection); the table
    /// of T is created the first time the repository touches a database.
    /// </summary>
    public class BaseRepository<T> : IBaseRepository<T>
        where T : class, IEntity, new()
    {
        private static readonly object TableLock = new object();
        private static SQLiteAsyncConnection _tableCreatedIn;

        /// <summary>
        /// The shared connection, with the table of T created in it.
        /// </summary>
        protected SQLiteAsyncConnection _db
        {
            get
            {
                var db = DatabaseContext.Connection;
                lock (TableLock)
                {
                    if (_tableCreatedIn != db)
                    {
                        var connection = db.GetConnection();
                        using (connection.Lock())
                        {
                            connection.CreateTable<T>();
                        }
                        _tableCreatedIn = db;
                    }
                }
                return db;
            }
        }

        protected AsyncTableQuery<T> DbSet()
        {
            return _db.Table<T>();
        }

        public async Task Insert(T entity)
        {
            await _db.InsertAsync(entity);
        }

        public async Task Update(T entity)
        {
            await _db.UpdateAsync(entity);
        }

        public async Task RemoveAll()
        {
            await _db.DeleteAllAsync<T>();
        }

        public async Task Remove(int id)
        {
            await DbSet().DeleteAsync(e => e.Id == id);
        }

        public async Task Remove(T entity)
        {
            await _db.DeleteAsync(entity);
        }

        /// <summary>
        /// Deletes every row that matches the predicate.
        /// </summary>
        public async Task Remove(Expression<Func<T, bool>> predicate)
        {
            await DbSet().DeleteAsync(predicate);
        }

        public async Task<T> GetById(int id)
        {
            return await DbSet().FirstOrDefaultAsync(e => e.Id == id);
        }

        public async Task<T> Get()
        {
            return await DbSet().FirstOrDefaultAsync();
        }

        public async Task<List<T>> GetAll()
        {
            return await DbSet().ToListAsync();
        }

        public async Task RemoveList(ICollection<T> entityList)
        {
            await _db.RunInTransactionAsync(db =>
            {
                foreach (var entity in entityList)
                    db.Delete(entity);
            });
        }

        public async Task InsertList(IEnumerable<T> entityList)
        {
            await _db.InsertAllAsync(entityList);
        }

        public async Task UpdateList(IEnumerable<T> entityList)
        {
            await _db.UpdateAllAsync(entityList);
        }

        /// <summary>
        /// The lowest Id, 0 when the table is empty.
        /// </summary>
        public async Task<int> GetFirstId()
        {
            var first = await DbSet().OrderBy(e => e.Id).FirstOrDefaultAsync();
            return first?.Id ?? 0;
        }

        /// <summary>
        /// The highest Id, 0 when the table is empty.
        /// </summary>
        public async Task<int> GetLastId()
        {
            var last = await DbSet().OrderByDescending(e => e.Id).FirstOrDefaultAsync();
            return last?.Id ?? 0;
        }

        /// <summary>
        /// Rows created on the device get ids below zero, so they never meet a server id: -1, then
        /// one less than the lowest id each time.
        /// </summary>
        public async Task<int> GetNewId()
        {
            return Math.Min(await GetFirstId(), 0) - 1;
        }

        public async Task<int> Count(Expression<Func<T, bool>> predicate)
        {
            return await DbSet().CountAsync(predicate);
        }

        public async Task<List<T>> Query(string query, params object[] args)
        {
            return await _db.QueryAsync<T>(query, args);
        }
    }
}
