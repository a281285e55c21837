using System.Data.Entity;
using System.Data.Entity.Core.Common;
using System.Data.SQLite;
using System.Data.SQLite.EF6;

namespace Telvibex.ProducerProducts.DataService
{
    /// <summary>
    /// Registers the SQLite provider for EF6 in code (found by EF in the context's assembly), so
    /// the configuration file needs only the connection string. No initializer is set: the
    /// database is never created or changed by EF.
    /// </summary>
    public class ProducerProductsDbConfiguration : DbConfiguration
    {
        public ProducerProductsDbConfiguration()
        {
            SetProviderFactory("System.Data.SQLite", SQLiteFactory.Instance);
            SetProviderFactory("System.Data.SQLite.EF6", SQLiteProviderFactory.Instance);
            SetProviderServices("System.Data.SQLite",
                (DbProviderServices)SQLiteProviderFactory.Instance.GetService(typeof(DbProviderServices)));
            SetDatabaseInitializer<ProducerProductsDbContext>(null);
        }
    }
}
