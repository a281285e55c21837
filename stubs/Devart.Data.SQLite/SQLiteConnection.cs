// Stand-in for Devart dotConnect for SQLite (Devart.Data.SQLite), not served on NuGet: only the
// members the program calls. It hands the connection on to the served System.Data.SQLite; the
// SQLCipher settings are dropped when they carry no password, so a plain SQLite file is opened.
using System.Data.Common;

namespace Devart.Data.SQLite
{
    public sealed class SQLiteConnection
    {
        private readonly System.Data.SQLite.SQLiteConnection _connection;

        public SQLiteConnection(string connectionString)
        {
            _connection = new System.Data.SQLite.SQLiteConnection(DropEmptyCipherSettings(connectionString));
        }

        /// <summary>
        /// The served provider's sealed connection stands in wherever a DbConnection is taken.
        /// </summary>
        public static implicit operator System.Data.SQLite.SQLiteConnection(SQLiteConnection connection)
        {
            return connection?._connection;
        }

        /// <summary>
        /// The component maker's product key for the component itself; the served provider needs
        /// none, so it is accepted and not used.
        /// </summary>
        public static void LoadLicenseKey(string licenseKey)
        {
        }

        /// <summary>
        /// "Encryption=SQLCipher;password=;Encryption License Key=" without a password names no
        /// key, so these settings are removed; with a password they are handed on as they are.
        /// </summary>
        private static string DropEmptyCipherSettings(string connectionString)
        {
            var builder = new DbConnectionStringBuilder { ConnectionString = connectionString };
            if (string.IsNullOrEmpty(builder.TryGetValue("Password", out var password) ? password as string : null))
            {
                builder.Remove("Password");
                builder.Remove("Encryption");
            }

            if (string.IsNullOrEmpty(builder.TryGetValue("Encryption License Key", out var licenseKey) ? licenseKey as string : null))
            {
                builder.Remove("Encryption License Key");
            }

            return builder.ConnectionString;
        }
    }
}
