/*
 * Checks that an HTTPS key in the configuration, when present, replaces the base URL returned by
 * BaseAppConfiguration. The key is added to the executable's configuration, saved, and appSettings
 * is refreshed, so a new reader sees it. The finally block removes it again, so later readers get
 * the plain base URL.
 */
using System.Configuration;
using Telvibex.Common.App.Startup;
using Xunit;

namespace AppShell.Tests
{
    public class BaseAppConfigurationTests
    {
        [Fact]
        public void Https_key_wins_over_the_base_url_when_set()
        {
            Assert.Equal("http://localhost:5080/api/", new BaseAppConfiguration().GetNewTelvibexServicesBaseUrl());

            // The reader takes the settings as they are when it is created.
            var config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            config.AppSettings.Settings.Add("TelvibexServices.https", "https://localhost:5081/api/");
            config.Save();
            ConfigurationManager.RefreshSection("appSettings");
            try
            {
                Assert.Equal("https://localhost:5081/api/", new BaseAppConfiguration().GetNewTelvibexServicesBaseUrl());
            }
            finally
            {
                config.AppSettings.Settings.Remove("TelvibexServices.https");
                config.Save();
                ConfigurationManager.RefreshSection("appSettings");
            }
        }
    }
}
