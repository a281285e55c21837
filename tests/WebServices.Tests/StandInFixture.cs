using System;
using System.IO;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Telvibex.LoggingService;
using Telvibex.PrismServices;
using WebServiceStandIn;

namespace WebServices.Tests
{
    /// <summary>
    /// The web service stand-in, started in this process on a free loopback port (port 0) with its own
    /// password and a fresh work folder; the clients are pointed at it by their base URL. Also
    /// linked into AppInteraction.Tests, whose fixture builds on it.
    /// </summary>
    public class StandInFixture : IDisposable
    {
        public const string Password = "test-password";

        private readonly WebApplication _app;

        public StandInFixture()
        {
            // The REST client resolves its logging service from the program's service locator.
            PrismServiceManager.Instance.RegisterInstance<ILoggingService>(LoggingService.Instance);

            WorkFolder = Path.Combine(Path.GetTempPath(), "WebServiceStandIn.Tests." + Guid.NewGuid().ToString("N"));
            // A reminder window of 100 years makes the data file's licence ending 2099 due, whatever today is.
            _app = StandInServer.Create(new[] { "--port", "0", "--password", Password, "--work", WorkFolder, "--StandIn:ReminderDays=36500" });
            _app.StartAsync().GetAwaiter().GetResult();
            BaseUrl = "http://localhost:" + new Uri(_app.Urls.First()).Port;
        }

        public string BaseUrl { get; }

        public string WorkFolder { get; }

        public string Mails => File.Exists(Path.Combine(WorkFolder, "mails.txt")) ? File.ReadAllText(Path.Combine(WorkFolder, "mails.txt")) : "";

        public virtual void Dispose()
        {
            _app.StopAsync().GetAwaiter().GetResult();
            Directory.Delete(WorkFolder, true);
        }
    }
}
