/*
 * Exercises the REST client classes against a web service that the class fixture starts in-process
 * with a known password and work folder. Each test gets a new RestFulServiceProvider built from
 * the fixture's base URL and password, and xUnit disposes it after the test through IDisposable.
 * The service and its mail record are shared by all tests in the class. Mail and trace checks
 * therefore use Contains or the last entries rather than exact equality.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Telvibex.Web.RestFulServices.Provider;
using Xunit;

namespace WebServices.Tests
{
    /// <summary>The jobs of the REST client (RestFulServiceProvider, CustomerWebAppApiProvider) against the stand-in.</summary>
    public class RestFulServiceProviderTests : IClassFixture<StandInFixture>, IDisposable
    {
        private readonly StandInFixture _server;
        private readonly RestFulServiceProvider _provider;

        /// <summary>
        /// xUnit passes in the single fixture instance shared by every test of this class.
        /// </summary>
        public RestFulServiceProviderTests(StandInFixture server)
        {
            _server = server;
            _provider = new RestFulServiceProvider(server.BaseUrl, StandInFixture.Password, null);
        }

        /// <summary>
        /// Called by xUnit after each test, so every provider built in the constructor is released.
        /// </summary>
        public void Dispose() => _provider.Dispose();

        [Fact]
        public void ConnectionTest_PassesWithTheRightPasswordOnly()
        {
            // The right password gives true here, while the client with a wrong password below
            // gives false.
            Assert.True(_provider.ServiceIsAvailable("{\"KundenNummer\":\"10001\"}", "os/hdd;os/hdd"));

            // using var disposes this second client when the method ends.
            using var wrong = new RestFulServiceProvider(_server.BaseUrl, "wrong-password", null);
            Assert.False(wrong.ServiceIsAvailable(null, null));
        }

        [Fact]
        public void ReleaseVersion_IsTheNewestReleaseOfTheSoftware()
        {
            string version = null;
            DateTime date = default;
            // Both values come back through the ref parameters; they are null and default before
            // the call.
            _provider.GetCurrentSoftwareVersionInformations("PolSelec", ref version, ref date);

            Assert.Equal("2.1.0.0", version);
            Assert.Equal(new DateTime(2024, 5, 1), date);
        }

        [Fact]
        public void UpdateInfo_OnlyForAnOlderVersion_AndTheUpdateUrlOnThisService()
        {
            // An older installed version yields true, with the newest release filled into the out
            // value.
            Assert.True(_provider.UpdateAvailable("PolSelec", "2.0.0.0", out var info));
            Assert.Equal("2.1.0.0", info.ReleaseVersion);
            // The current version yields false and a null out value.
            Assert.False(_provider.UpdateAvailable("PolSelec", "2.1.0.0", out var none));
            Assert.Null(none);

            // The setup zip behind it is downloaded by the shell's update test.
            Assert.StartsWith(_server.BaseUrl + "/", _provider.GetUpdateUrl("PolSelec"));
        }

        [Fact]
        public void LogLines_AreUploadedAndComeBackAsTraces()
        {
            // The Guid suffixes make these lines unique, so the assert cannot match traces left by
            // other tests on the shared service.
            var lines = new List<string> { "INFO start " + Guid.NewGuid(), "ERROR failed " + Guid.NewGuid() };

            Assert.True(_provider.TransferLogLines(lines, "PolSelec;10001"));

            // Each uploaded line returns prefixed with the tag and " | ", in upload order;
            // TakeLast(2) skips traces that were uploaded earlier.
            Assert.Equal(lines.Select(l => "PolSelec;10001 | " + l), _provider.GetLastLogTraces().TakeLast(2));
            using var customerApi = new CustomerWebAppApiProvider(_server.BaseUrl, StandInFixture.Password);
            // The customer API client reads the same trace store as the REST client.
            Assert.Contains("PolSelec;10001 | " + lines[1], customerApi.GetLastLogTraces());
        }

        [Fact]
        public void SystemCalls_AnswerTheServiceSettings_AndRecordTheErrorsEmail()
        {
            Assert.Equal("Data Source=ProducersProducts.sqlite", _provider.GetDbConnectionString());
            Assert.Contains("PolSelec", _provider.GetServiceConfigurations());

            _provider.PostForErrorsEmail("PolSelec;10001", new List<string> { "ERROR disk full" });
            // The recorded mail puts the tag after "Log errors: " in the subject, then a blank
            // line, then the lines.
            Assert.Contains("Subject: Log errors: PolSelec;10001\n\nERROR disk full", _server.Mails);
        }

        [Fact]
        public async Task CustomerCalls_ListFromTheDataFile_AndRecordTheEmails()
        {
            // Both lists come from the service's data file in a fixed order, which Assert.Equal
            // checks.
            Assert.Equal(new[] { "anna.berg@localhost", "jan.kowalski@localhost" }, _provider.GetAllPossibleAblaufendeLizenzen().Select(l => l.SwUserEMail));
            Assert.Equal(new[] { "anna.berg@localhost", "lea.martin@localhost" }, _provider.GetDataOfAllUserForNewsEMails().Select(u => u.SwUserEMail));
            Assert.Single(_provider.GetDataOfAllMöglicheKundenForNewsEMails());

            // Reminders are due only because the fixture sets a reminder window of 36500 days.
            _provider.TryToSendAblaufErinnerungen();
            Assert.Contains("To: anna.berg@localhost\nSubject: Your licence of PolSelec ends on 2099-12-31", _server.Mails);

            var user = _provider.GetDataOfAllUserForNewsEMails().First();
            // The answer text must name the recipient.
            var answer = await _provider.TryToSendNewsEMail(user, "News", "<p>New data</p>", "archive@localhost");
            Assert.Contains("anna.berg@localhost", answer);
            // Bcc goes between To and Subject, and the HTML body follows the blank line unchanged.
            Assert.Contains("To: anna.berg@localhost\nBcc: archive@localhost\nSubject: News\n\n<p>New data</p>", _server.Mails);
        }
    }
}
