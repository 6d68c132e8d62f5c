/*
 * Declares saving, loading and deleting data of type T, with Load returning a bool and passing the
 * data out.
 */
namespace Persistence
{
    public interface IDataSaver<T>
    {
        void Save(T data);
        bool Load(out T data);
        void Delete();
    }
}
