using System;
using System.IO;
using Telvibex.LoggingService;
using Telvibex.PrismServices;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DataService.Tests
{
    /// <summary>
    /// A fresh sample database per test class: the database folder (|DataDirectory|) is set to a
    /// new empty folder, so the data service's first use there makes the file from the sample
    /// script. The logger is registered as the program's bootstrapper does. Also linked into
    /// ProducerProducts.Tests.
    /// </summary>
    public class SampleDatabaseFixture : IDisposable
    {
        public SampleDatabaseFixture()
        {
            PrismServiceManager.Instance.RegisterInstance<ILoggingService>(LoggingService.Instance);
            Folder = Path.Combine(Path.GetTempPath(), "SampleDatabase", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            AppDomain.CurrentDomain.SetData("DataDirectory", Folder);
        }

        public string Folder { get; }

        public string DatabaseFile => Path.Combine(Folder, "ProducersProducts.db");

        public void Dispose()
        {
            System.Data.SQLite.SQLiteConnection.ClearAllPools();
            try
            {
                Directory.Delete(Folder, true);
            }
            catch (IOException)
            {
            }
        }
    }
}
