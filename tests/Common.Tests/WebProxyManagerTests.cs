/*
 * Round-trips proxy settings through the WebProxyManager singleton under a unique software name.
 * Before saving, nothing is read. After saving, an http Uri comes back along with the same
 * ProxySettings. After deleting, nothing is read again.
 */
using System;
using System.IO;
using Telvibex.Common;
using Telvibex.LoggingService;
using Telvibex.PrismServices;
using Xunit;

namespace Common.Tests
{
    public class WebProxyManagerTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so the logger is registered before
        /// WebProxyManager.Instance is first used.
        /// </summary>
        public WebProxyManagerTests()
        {
            // WebProxyManager resolves its logger from the service locator in its constructor.
            PrismServiceManager.Instance.RegisterInstance<ILoggingService>(LoggingService.Instance);
        }

        [Fact]
        public void SavedSettingsAreReadBackAsHttpProxyUri_UntilDeleted()
        {
            // The GUID suffix keeps this run apart from any settings left by other runs.
            string softwareName = "CommonTests" + Guid.NewGuid().ToString("N");
            WebProxyManager manager = WebProxyManager.Instance;
            try
            {
                Assert.Null(manager.ReadManualSettingsAndCreateProxyServerUri(softwareName, out ProxySettings none));
                Assert.Null(none);

                manager.SaveProxySettings(softwareName, new ProxySettings { IpAdresse = "proxy.local", Port = 3128, UserName = "user", Password = "pw", BypassProxyOnLocal = true });
                Uri uri = manager.ReadManualSettingsAndCreateProxyServerUri(softwareName, out ProxySettings read);

                // The Uri holds only the http scheme, host and port; the user name and password
                // come back only through ProxySettings.
                Assert.Equal(new Uri("http://proxy.local:3128"), uri);
                Assert.Equal(("proxy.local", 3128, "user", "pw", true), (read.IpAdresse, read.Port, read.UserName, read.Password, read.BypassProxyOnLocal));

                manager.DeleteProxySettings(softwareName);
                Assert.Null(manager.ReadManualSettingsAndCreateProxyServerUri(softwareName, out _));
            }
            finally
            {
                // Removes the folder under CommonApplicationData/Telvibex named after the
                // software, even when an assertion failed.
                string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Telvibex", softwareName);
                if (Directory.Exists(folder)) Directory.Delete(folder, true);
            }
        }
    }
}
