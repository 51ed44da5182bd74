/*
 * Gives each stored model an integer Id, which IBaseRepository<T> requires.
 */
namespace SyleBex.Model
{
    public interface IEntity
    {
        int Id { get; set; }
    }
}
