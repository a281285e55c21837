using System;
using System.IO;
using System.Data.SQLite;

namespace Telvibex.ProducerProducts.DataService
{
    /// <summary>
    /// The sample database that ships with the program: the embedded schema and seed script
    /// (Data/ProducersProducts.sql) becomes the database file when that file is missing.
    /// </summary>
    public static class SampleDatabase
    {
        private const string DataDirectoryMacro = "|DataDirectory|";
        private static readonly object _lock = new object();

        /// <summary>
        /// Does nothing when the file of the connection string exists. Otherwise the script runs
        /// on a new file beside it, which then takes the file's name, so no half-made file is
        /// ever found under that name.
        /// </summary>
        public static void CreateIfMissing(string connectionString)
        {
            var builder = new SQLiteConnectionStringBuilder(connectionString);
            var filePath = builder.DataSource;
            if (filePath.StartsWith(DataDirectoryMacro, StringComparison.OrdinalIgnoreCase))
            {
                // As System.Data.SQLite expands it: the application domain's DataDirectory, else
                // the program's folder.
                var dataDirectory = AppDomain.CurrentDomain.GetData("DataDirectory") as string ?? AppDomain.CurrentDomain.BaseDirectory;
                filePath = Path.Combine(dataDirectory, filePath.Substring(DataDirectoryMacro.Length));
            }

            lock (_lock)
            {
                if (File.Exists(filePath))
                {
                    return;
                }

                string script;
                using (var stream = typeof(SampleDatabase).Assembly.GetManifestResourceStream("ProducersProducts.sql"))
                using (var reader = new StreamReader(stream))
                {
                    script = reader.ReadToEnd();
                }

                var newFilePath = filePath + ".new";
                File.Delete(newFilePath);
                builder.DataSource = newFilePath;
                using (var connection = new SQLiteConnection(builder.ConnectionString))
                {
                    connection.Open();
                    using (var command = connection.CreateCommand())
                    {
                        command.CommandText = script;
                        command.ExecuteNonQuery();
                    }
                }

                File.Move(newFilePath, filePath);
            }
        }
    }
}
