using System.Collections.Generic;
using System.Configuration;

namespace Telvibex.Common
{
    /// <summary>
    /// Base service for configuration settings.
    /// </summary>
    public abstract class BaseConfigService
    {
        /// <summary>
        /// The application settings reader
        /// </summary>
        protected AppSettingsReader _appSettingsReader;

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseConfigService"/> class.
        /// </summary>
        public BaseConfigService()
        {
            _appSettingsReader = new AppSettingsReader();
        }

        /// <summary>
        /// Gets the connectionstrings.
        /// </summary>
        /// <returns></returns>
        public List<string> GetConnectionStrings()
        {
            List<string> connectionStrings = new List<string>();
            int connectionStringsCount = ConfigurationManager.ConnectionStrings.Count;
            for (int i = 0; i < connectionStringsCount; i++)
            {
                connectionStrings.Add(ConfigurationManager.ConnectionStrings[i].ConnectionString);
            }
            return connectionStrings;
        }

    }
}
