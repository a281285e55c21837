/*
 * Runs the shell's server jobs against the shared fixture: the connection check, the periodic
 * check, update download and extraction, a download cancelled mid-stream, the connection test
 * through a proxy, and the log upload. Four of the tests start an interactor through the fixture,
 * which also installs it as the shell's static interactor. Two tests host their own loopback TCP
 * listener on port 0, so the OS picks a free port. One of them stalls an HTTP response and the
 * other relays and counts proxied connections. Files and listeners the tests create are removed in
 * finally blocks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using log4net;
using log4net.Appender;
using Telvibex.Common;
using Telvibex.Common.App.Interaction;
using Telvibex.Common.App.Interaction.Provider;
using Telvibex.LoggingService;
using Telvibex.Web.RestFulServices.Provider;
using Xunit;

namespace AppInteraction.Tests
{
    /// <summary>The shell's jobs that talk to the web service, run against the stand-in.</summary>
    [Collection("Shell")]
    public class ServerJobsTests
    {
        private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(60);
        private readonly ShellFixture _server;

        public ServerJobsTests(ShellFixture server) => _server = server;

        [Fact]
        public void ConnectionCheck_ReportsTheStatus_AndOffersTheSettingsOnFailure()
        {
            var ui = new UiDouble();
            ShellProgram.Ui = ui;
            var offered = new List<string>();

            // The second StartInteractor replaces the shell's interactor, so each CheckConnection
            // uses the password given just before it.
            _server.StartInteractor("PolSelec", out _, out _);
            ShellProgram.CheckConnection(proxySettings => offered.Add("right password"));
            _server.StartInteractor("PolSelec", out _, out _, password: "wrong-password");
            ShellProgram.CheckConnection(proxySettings => offered.Add("wrong password"));

            // There is one report per check, in call order, and the failure callback runs only for
            // the wrong password.
            Assert.Equal(new[] { true, false }, ui.ServiceConnection);
            Assert.Equal(new[] { "wrong password" }, offered);
        }

        [Fact]
        public async Task PeriodicConnectionCheck_AsksAgainAfterEachCheck()
        {
            var interactor = _server.StartInteractor("PolSelec", out _, out _);
            var answers = new List<bool>();
            var twice = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            // The using declaration disposes the watch when the test ends, which stops its timer
            // even after the two answers are in.
            using var watch = new ServiceConnectionWatchProvider(1);
            // The program's check up to its status update (the dispatcher call is WPF).
            watch.OnConnectionHaveToCheck = () =>
            {
                interactor.CheckServiceConnection(interactor.GetSavedProxySettingsIfExists(), out bool available);
                // The lock guards the list because the callback may run on another thread while
                // the test reads it.
                lock (answers)
                {
                    answers.Add(available);
                    // A second answer proves the watch called again after the first check; any
                    // later calls only add to the list.
                    if (answers.Count == 2) twice.TrySetResult(true);
                }
            };

            watch.Start();

            await twice.Task.WaitAsync(Timeout);
            // Take(2) checks only the two answers that completed the task, since more may have
            // been added meanwhile.
            lock (answers) Assert.All(answers.Take(2), Assert.True);
        }

        [Fact]
        public async Task UpdateDownload_WithProgress_ExtractsTheSetup()
        {
            // After the update check (ProgramStartTests): DownloadTheSoftwareUpdate shows the progress
            // window (WPF) first, and the provider's download ends in a callback that hides it: its
            // steps are run here one by one.
            using var rest = new RestFulServiceProvider(_server.BaseUrl, ShellFixture.Password, null);
            string updateUrl = rest.GetUpdateUrl("PolSelec");
            // A fresh GUID file name keeps repeated runs from sharing the zip.
            string zip = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".zip");
            var complete = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            var client = new DownloadClient(new WebClient());
            // The test waits for both the download task and a 100 percent progress report, so
            // progress must reach 100 for it to pass.
            client.DownloadProgressChanged += (sender, e) => { if (e.ProgressPercentage == 100) complete.TrySetResult(true); };
            try
            {
                await client.DownloadFileTaskAsync(updateUrl, zip).WaitAsync(Timeout);
                await complete.Task.WaitAsync(Timeout);

                // The returned path points at the extracted setup, which the assertions expect to
                // be setup.txt from the served archive.
                string setup = new UpdatesProvider("PolSelec").ExtractTheZipFile(zip);

                Assert.Equal("setup.txt", Path.GetFileName(setup));
                Assert.True(File.Exists(setup));

                // a setup that lies in a folder of the archive
                File.Delete(zip);
                // The downloaded zip is replaced by one whose only entry is Setup/setup.exe, to
                // check that extraction finds a setup inside a folder.
                using (var archive = System.IO.Compression.ZipFile.Open(zip, System.IO.Compression.ZipArchiveMode.Create))
                    archive.CreateEntry("Setup/setup.exe");
                Assert.True(File.Exists(new UpdatesProvider("PolSelec").ExtractTheZipFile(zip)));
            }
            finally
            {
                // File.Delete does nothing when the file is absent, so this also runs cleanly if
                // the download never wrote it.
                File.Delete(zip);
            }
        }

        [Fact]
        public async Task Download_CancelledByTheUser_WhileWaitingForData_IsReportedAsAborted_NotAsFailed()
        {
            // A server that sends 1,000 of 100,000 bytes and then stalls. On .NET a cancel leaves a read that
            // waits for data until it ends: here the server drops the connection once the user has cancelled.
            var cancelled = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            // Port 0 lets the OS choose a free port, which is read back from LocalEndpoint when
            // the URL is built.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            _ = Task.Run(async () =>
            {
                // The accept loop ends only when listener.Stop in the finally block makes
                // AcceptTcpClientAsync throw, ending this discarded task.
                while (true)
                {
                    var connection = await listener.AcceptTcpClientAsync();
                    _ = Task.Run(async () =>
                    {
                        using (connection)
                        {
                            var stream = connection.GetStream();
                            // A single read takes the request; its content is not checked.
                            await stream.ReadAsync(new byte[4096]);
                            // The header promises 100,000 bytes but only 1,000 follow, so the
                            // client stays in a read waiting for the other 99,000.
                            await stream.WriteAsync(Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 100000\r\n\r\n"));
                            await stream.WriteAsync(new byte[1000]);
                            // The connection is held open until the cancel, and disposing it then
                            // ends the pending read; the 60-second limit ends the handler if no
                            // cancel comes.
                            await cancelled.Task.WaitAsync(Timeout);
                        }
                    });
                }
            });
            // A unique software name gives a unique zip name on the Desktop, which is deleted in
            // the finally block.
            string softwareName = "AppInteractionTests" + Guid.NewGuid().ToString("N");
            var updatesProvider = new UpdatesProvider(softwareName);
            var outcome = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);
            int progressReported = 0;
            // Whichever callback fires first sets the outcome, and TrySetResult ignores any later
            // one.
            updatesProvider.OnDownloadFinished = (path, byApplicationStart, ok) => outcome.TrySetResult(ok ? "finished" : "failed");
            updatesProvider.OnDownloadAbortedByUser = byApplicationStart => outcome.TrySetResult("aborted");
            updatesProvider.OnDownloadProgress = percent =>
            {
                // What the download window's Cancel does (UpdatesProvider.ShowDownloadWindow), half a second later.
                if (Interlocked.Exchange(ref progressReported, 1) == 1) return;
                // The download client is a private field read by reflection, reaching it as the
                // download window's Cancel would.
                var client = (DownloadClient)typeof(UpdatesProvider).GetField("_downloadWebClient", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(updatesProvider);
                // cancelled is set only after CancelAndDispose, so the server drops the connection
                // only once the cancel has been requested.
                Task.Delay(500).ContinueWith(_ => { client.CancelAndDispose(); cancelled.TrySetResult(true); });
            };
            try
            {
                updatesProvider.DownloadTheSetupZipFile("http://localhost:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/Setup.zip", softwareName, true);

                // The dropped connection after the cancel must come through
                // OnDownloadAbortedByUser, not OnDownloadFinished with ok false.
                Assert.Equal("aborted", await outcome.Task.WaitAsync(Timeout));
            }
            finally
            {
                listener.Stop();
                // The download is written to the Desktop as the software name plus .zip, and this
                // removes it.
                File.Delete(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory), softwareName + ".zip"));
            }
        }

        [Fact]
        public void ConnectionTest_GoesThroughTheProxyTypedIn_AndDirectWhenItIsSwitchedOff()
        {
            // A counting proxy on loopback: it hands each connection on to the host of its first request.
            int proxiedConnections = 0;
            var proxy = new TcpListener(IPAddress.Loopback, 0);
            proxy.Start();
            // The relay reads the first request and connects to the host and port named in its
            // request line. It forwards that request, then pipes both directions.
            _ = Task.Run(async () =>
            {
                while (true)
                {
                    var connection = await proxy.AcceptTcpClientAsync();
                    Interlocked.Increment(ref proxiedConnections);
                    _ = Task.Run(async () =>
                    {
                        using (connection)
                        using (var server = new TcpClient())
                        {
                            var fromClient = connection.GetStream();
                            var buffer = new byte[8192];
                            int read = await fromClient.ReadAsync(buffer);
                            var target = new Uri(Encoding.ASCII.GetString(buffer, 0, read).Split(' ')[1]);
                            await server.ConnectAsync(target.Host, target.Port);
                            var toServer = server.GetStream();
                            await toServer.WriteAsync(buffer.AsMemory(0, read));
                            // WhenAny ends the relay once either copy finishes, and the using
                            // blocks then close both sockets.
                            await Task.WhenAny(fromClient.CopyToAsync(toServer), toServer.CopyToAsync(fromClient));
                        }
                    });
                }
            });
            var ui = new UiDouble();
            // Registration sets OnServiceConnectionTest on the UI double, which the test calls the
            // way the dialog's test button would.
            ShellProgram.RegisterUiActions(ui);
            _server.StartInteractor("PolSelec", out _, out _);
            try
            {
                // The connection dialog's test button, with a proxy typed in, then with the proxy switched off.
                string withProxy = ui.OnServiceConnectionTest(new ProxySettings { IpAdresse = "localhost", Port = ((IPEndPoint)proxy.LocalEndpoint).Port });
                // The count is taken right after the proxied test, so the direct test can be
                // checked for adding none.
                int throughProxy = proxiedConnections;
                string withoutProxy = ui.OnServiceConnectionTest(null);

                // Both connection tests are expected to return null.
                Assert.Null(withProxy);
                Assert.Null(withoutProxy);
                // At least one connection went through the proxy, and the test with the proxy
                // switched off added none.
                Assert.True(throughProxy > 0);
                Assert.Equal(throughProxy, proxiedConnections);
            }
            finally
            {
                proxy.Stop();
            }
        }

        [Fact]
        public void LogUpload_ReachesTheServicesLogFile()
        {
            // The program's log file, pointed at a file of this test's own.
            var appender = LogManager.GetRepository("Telvibex").GetAppenders().OfType<FileAppender>().Single();
            string previous = appender.File;
            appender.File = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".log");
            // ActivateOptions makes log4net reopen the appender on the new file; setting File
            // alone does not.
            appender.ActivateOptions();
            string line = "upload " + Guid.NewGuid();
            try
            {
                // The line is passed as the format string; a GUID in its default format has no
                // braces, so it is logged unchanged.
                LoggingService.Instance.InfoFormat(typeof(ServerJobsTests), line);

                // The upload is expected to land in the fixture's work folder under logs, where
                // the next lines read it.
                _server.StartInteractor("PolSelec", out _, out _).TryToTransferTheLogLines();

                // Posted with the context "<software>;<customer no.>", here without a customer number.
                string uploaded = File.ReadAllText(Path.Combine(_server.WorkFolder, "logs", "PolSelec_.log"));
                Assert.Contains(line, uploaded);
                Assert.Contains(": Version=", uploaded);
            }
            finally
            {
                // The path in use is captured before restoring, so the temp file can be deleted
                // once the appender has moved back to the previous file.
                string used = appender.File;
                appender.File = previous;
                appender.ActivateOptions();
                File.Delete(used);
            }
        }
    }
}
