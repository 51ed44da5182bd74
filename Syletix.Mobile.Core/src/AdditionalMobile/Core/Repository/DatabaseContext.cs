using SQLite;
using SyleBex.Model;
using Syletix.Mobile.Core.Services;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace AdditionalMobile.Core.Repository
{
    /// <summary>
    /// The app's one SQLite file, Constants.DatabaseName in Constants.DataPath; a new connection is
    /// opened when the data folder changes.
    /// </summary>
    public class DatabaseContext
    {
        private static readonly object ConnectionLock = new object();
        private static SQLiteAsyncConnection _connection;
        private static string _connectionPath;

        public static SQLiteAsyncConnection Connection
        {
            get
            {
                var path = Path.Combine(Constants.DataPath, Constants.DatabaseName);
                lock (ConnectionLock)
                {
                    if (_connectionPath != path)
                    {
                        Directory.CreateDirectory(Constants.DataPath);
                        // Without FullMutex, so that sqlite-net serializes the parallel syncs' transactions itself.
                        _connection = new SQLiteAsyncConnection(path, SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create);
                        _connectionPath = path;
                    }
                    return _connection;
                }
            }
        }

        /// <summary>
        /// Creates the table of every entity (every IEntity class of the core) that does not exist
        /// yet.
        /// </summary>
        public async Task CreateTables()
        {
            var entityTypes = typeof(DatabaseContext).Assembly.GetTypes()
                .Where(t => t.IsClass && !t.IsAbstract && typeof(IEntity).IsAssignableFrom(t))
                .ToArray();

            await Connection.CreateTablesAsync(CreateFlags.None, entityTypes);
        }
    }
}
