using SyleBex.Model;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace SyleBex.Repository
{
    /// <summary>
    /// Generic store for local entities keyed by their integer Id; T must be a class implementing
    /// IEntity.
    /// </summary>
    public interface IBaseRepository<T>
        where T : class, IEntity
    {
        /// <summary>
        /// Inserta una entidad en la base de datos de la App
        /// </summary>
        /// <param name="entity">Entidad a insetar.</param>
        /// <returns></returns>
        Task Insert(T entity);

        /// <summary>
        /// Actualiza una entidad en la base de datos de la App.
        /// </summary>
        /// <param name="entity">Entidad a actualizar.</param>
        /// <returns></returns>
        Task Update(T entity);

        /// <summary>
        /// Elimina todos los campos de la base de datos.
        /// </summary>
        /// <returns></returns>
        Task RemoveAll();

        /// <summary>
        /// Elimina una entidad en la base de datos de la App.
        /// </summary>
        /// <param name="id">Identificador de la entidad a eliminar.</param>
        /// <returns></returns>
        Task Remove(int id);

        /// <summary>
        /// Elimina una entidad en la base de datos de la App.
        /// </summary>
        /// <param name="entity">Entidad a eliminar.</param>
        /// <returns></returns>
        Task Remove(T entity);

        /// <summary>
        /// Busca una entidad en la base de datos de la App.
        /// </summary>
        /// <param name="id">Identificador de la entidad a buscar.</param>
        /// <returns></returns>
        Task<T> GetById(int id);

        /// <summary>
        /// Obtiene el primer registro de una entidad en la base de datos de la App.
        /// </summary>
        /// <returns></returns>
        Task<T> Get();

        /// <summary>
        /// Obtiene todas las entidades en la base de datos de la App.
        /// </summary>
        /// <returns></returns>
        Task<List<T>> GetAll();

        /// <summary>
        /// Eliminar lista de Entidades de la base de datos de la App.
        /// </summary>
        /// <param name="entityList">Entidades a remover.</param>
        /// <returns></returns>
        Task RemoveList(ICollection<T> entityList);

        /// <summary>
        /// Inserta lista de Entidades en la base de datos de la App.
        /// </summary>
        /// <param name="entityList">Entidades a insertar.</param>
        /// <returns></returns>
        Task InsertList(IEnumerable<T> entityList);

        /// <summary>
        /// Actualiza lista de Entidades en la base de datos de la App.
        /// </summary>
        /// <param name="entityList">Entidades a actualizar.</param>
        /// <returns></returns>
        Task UpdateList(IEnumerable<T> entityList);

        /// <summary>
        /// Obtener primer identificador de una Entidad.
        /// </summary>
        /// <returns></returns>
        Task<int> GetFirstId();

        /// <summary>
        /// Obtener último identificador de una Entidad.
        /// </summary>
        /// <returns></returns>
        Task<int> GetLastId();

        /// <summary>
        ///  Obtener un nuevo identificador de una Entidad como si fuera un identity. Incrementa secuencialmente de a uno.
        /// </summary>
        /// <returns></returns>
        Task<int> GetNewId();

        /// <summary>
        /// Obtiene la cantidda de una Entidad dependiendo el predicado pasado por parámetro.
        /// </summary>
        /// <param name="predicate">Condiciones de filtradode la consulta.</param>
        /// <returns></returns>
        Task<int> Count(Expression<Func<T, bool>> predicate);

        /// <summary>
        /// Realiza un query directo sobre la base de datos.
        /// </summary>
        /// <param name="query">Consulta a realizar.</param>
        /// <param name="args">Argumentos relacionados a la consulta</param>
        /// <returns></returns>
        Task<List<T>> Query(string query, params object[] args);
    }
}
