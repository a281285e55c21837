/*
 * Downloads an update zip to the user's desktop through a DownloadClient wrapping WebClient,
 * optionally via a configured proxy. Start, progress, completion, failure and user abort are
 * reported through the public callbacks. Callers set proxy and update info first, then show the
 * window and start the download. The window's cancel event cancels whichever client is current.
 * Afterwards ExtractTheZipFile unpacks the zip under LocalApplicationData and
 * StartProcessUpdateSetupAsync launches a setup executable elevated. byApplicationStart passes
 * unchanged to the callbacks.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using Telvibex.Common.App.Dto;
using Telvibex.Common.App.Startup;
using Telvibex.LoggingService;
using Telvibex.PrismServices;

namespace Telvibex.Common.App.Interaction.Provider;

public class UpdatesProvider : IDisposable
{
    #region fields

    private readonly ILoggingService _loggingService;

    private readonly string _softwareName;
    /// <summary>
    /// Replaced on each download. It is disposed by the completion and error callbacks and by
    /// Dispose.
    /// </summary>
    private DownloadClient _downloadWebClient;

    /// <summary>
    /// Null means a direct connection without a proxy.
    /// </summary>
    private ProxySettings _proxySettings;
    private SoftwareUpdateWindow _softwareUpdateWindow;
    /// <summary>
    /// Read only when the window is first created, so later changes don't reach a window that
    /// already exists.
    /// </summary>
    private UpdateInfo _updateInfo;

    #endregion fields

    #region constructor

    public UpdatesProvider(string softwareName)
    {
        _loggingService = PrismServiceManager.Instance.Resolve<ILoggingService>();
        _softwareName = softwareName;
    }

    #endregion constructor

    #region actions

    /// <summary>
    /// Receives byApplicationStart when the download ends with a request-canceled status.
    /// </summary>
    public Action<bool> OnDownloadAbortedByUser { get; set; }

    /// <summary>
    /// Arguments are the downloaded file path (null on failure), byApplicationStart and a success
    /// flag.
    /// </summary>
    public Action<string, bool, bool> OnDownloadFinished { get; set; }

    public Action<double> OnDownloadProgress { get; set; }

    public Action OnStartDownload { get; set; }

    #endregion actions

    #region methods

    public void Dispose()
    {
        _softwareUpdateWindow?.Close();
        _downloadWebClient?.Dispose();
    }

    public void DownloadTheSetupZipFile(string updateUrl, string softwareName, bool byApplicationStart)
    {
        // Blank input returns silently, with no callback at all.
        if (string.IsNullOrWhiteSpace(updateUrl) || string.IsNullOrWhiteSpace(softwareName))
            return;

        var targetPath = GetTargetPath(softwareName);
        // Removes an earlier zip of the same name so the new download starts clean.
        if (File.Exists(targetPath)) File.Delete(targetPath);

        _downloadWebClient = new DownloadClient(new WebClient());
        var proxy = CreateWebProxy();
        if (proxy != null) _downloadWebClient.Proxy = proxy;

        try
        {
            OnStartDownload?.Invoke();
            _loggingService?.InfoFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + ": targetPath=" + targetPath);
            try
            {
                _downloadWebClient.DownloadDataCompleted += (sender, e) => { OnDownloadProgress?.Invoke(100); };
                _downloadWebClient.DownloadProgressChanged += (sender, e) =>
                {
                    OnDownloadProgress?.Invoke(e.ProgressPercentage);
                };
                // DownloadItAsync is async void and returns at its first await, so this method
                // returns before the download ends. Results arrive only through the two callbacks,
                // and exceptions after that await don't reach the catch below.
                DownloadItAsync(_downloadWebClient, updateUrl, targetPath, byApplicationStart,
                    () =>
                    {
                        _softwareUpdateWindow?.Hide();
                        _downloadWebClient.Dispose();

                        OnDownloadFinished?.Invoke(targetPath, byApplicationStart, true);
                    },
                    () =>
                    {
                        // The failure callback runs on the thread pool. The window is hidden and
                        // the client disposed without waiting for it.
                        Task.Run(() => { OnDownloadFinished?.Invoke(null, byApplicationStart, false); });
                        _softwareUpdateWindow?.Hide();
                        _downloadWebClient.Dispose();
                    });
            }
            catch (Exception e)
            {
                OnDownloadFinished?.Invoke(null, byApplicationStart, false);
                _loggingService?.ErrorFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + ": " + e.Message);
            }
        }
        catch (Exception ex)
        {
            _loggingService?.ErrorFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + ": " + ex.Message);
        }
    }

    /// <summary>
    ///     extracts the zip file to the (LocalApplicationData/Telvibex.SoftwareUpdates) folder
    ///     and returns the path of its first entry
    /// </summary>
    /// <param name="zipFilePath">path to zip file</param>
    public string ExtractTheZipFile(string zipFilePath)
    {
        try
        {
            var folder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            folder = Path.Combine(folder, "Telvibex.SoftwareUpdates");

            // Deletes any earlier extraction first, since ExtractToDirectory throws when a target
            // file already exists.
            if (Directory.Exists(folder))
            {
                Directory.Delete(folder, true);
                _loggingService?.InfoFormat(GetType(),
                    MethodBase.GetCurrentMethod()?.Name + ": Folder (" + folder + ") deleted");
            }


            string foldername;
            using (var archive = ZipFile.Open(zipFilePath, ZipArchiveMode.Read))
            {
                // The returned path depends on the archive's first entry. An archive whose first
                // entry is "Setup/" yields "<folder>\Setup/". An empty archive makes First throw,
                // and the method returns null.
                foldername = archive.Entries.First().FullName;
                archive.ExtractToDirectory(folder);
            }

            _loggingService?.InfoFormat(GetType(),
                MethodBase.GetCurrentMethod()?.Name + ": Zip (" + zipFilePath + ") extracted to '" + folder + "'");

            return Path.Combine(folder, foldername);
        }
        catch (Exception e)
        {
            _loggingService?.ErrorFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + ": " + e.Message);
            return null;
        }
    }

    public UpdateInfo GetUpdateInfo()
    {
        return _updateInfo;
    }

    public void SetUpdateInfo(UpdateInfo updateInfo)
    {
        _updateInfo = updateInfo;
    }

    public void ShowDownloadWindow()
    {
        if (_softwareUpdateWindow == null)
        {
            _softwareUpdateWindow = new SoftwareUpdateWindow(_softwareName, _updateInfo);
            _softwareUpdateWindow.Owner = Application.Current?.MainWindow;
            // Registered once, because the window is created only once.
            _softwareUpdateWindow.OnCanceled += () => { _downloadWebClient?.CancelAndDispose(); };
        }

        _softwareUpdateWindow?.Show();
    }

    public async void StartProcessUpdateSetupAsync(string setupExeFilePath)
    {
        try
        {
            if (string.IsNullOrWhiteSpace(setupExeFilePath)) return;

            var info = new System.Diagnostics.ProcessStartInfo(setupExeFilePath);
            info.UseShellExecute = true;
            // With shell execution, the "runas" verb asks Windows to start the process elevated. A
            // declined prompt throws, and the error is logged.
            info.Verb = "runas";

            await Task.Run(() => { System.Diagnostics.Process.Start(info); });
        }
        catch (Exception e)
        {
            _loggingService?.ErrorFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + ": " + e.Message);
        }
    }

    public async void StartUpdateInstallationAsync(string zipFilePath)
    {
        await Task.Run(() =>
        {
            Task.Delay(10000).Wait();
        });
    }

    /// <summary>
    /// Does nothing until ShowDownloadWindow has created the window.
    /// </summary>
    public void UpdateDownloadProgress(double prozent)
    {
        if (_softwareUpdateWindow == null) return;
        _softwareUpdateWindow.DownloadProgress = prozent;
    }

    public void UpdateProxySettings(ProxySettings proxySettings)
    {
        _proxySettings = proxySettings;
    }

    private WebProxy CreateWebProxy()
    {
        if (_proxySettings == null) return null;
        var proxy = new WebProxy($"http://{_proxySettings.IpAdresse}:{_proxySettings.Port}",
            _proxySettings.BypassProxyOnLocal);
        if (!string.IsNullOrWhiteSpace(_proxySettings.UserName) &&
            !string.IsNullOrWhiteSpace(_proxySettings.Password))
            proxy.Credentials = new NetworkCredential(_proxySettings.UserName, _proxySettings.Password);

        return proxy;
    }

    private async void DownloadItAsync(DownloadClient webClient, string updateUrl, string targetPath,
        bool byApplicationStart,
        Action onFinished,
        Action onError)
    {
        // A failed probe goes straight to onError without a log entry.
        if (!DownloadPossible(webClient, updateUrl))
        {
            onError?.Invoke();
            return;
        }

        try
        {
            await webClient.DownloadFileTaskAsync(updateUrl, targetPath);
        }
        catch (WebException ex)
        {
            // A request-canceled status counts as a user abort, so neither onFinished nor onError
            // runs.
            if (ex.Status == WebExceptionStatus.RequestCanceled)
            {
                _loggingService?.InfoFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + ": task canceled");
                OnDownloadAbortedByUser?.Invoke(byApplicationStart);
                return;
            }
            _loggingService?.ErrorFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + ": " + ex.Message);
            onError?.Invoke();
            return;
        }

        _loggingService?.InfoFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + ": task finished");
        onFinished?.Invoke();
    }

    /// <summary>
    ///     chwecks wether downloading is possible
    /// </summary>
    private bool DownloadPossible(DownloadClient webClient, string updateUrl)
    {
        Stream response = null;
        try
        {
            // Opens and closes the stream only to see whether the request succeeds. Nothing is
            // read, and any exception means the download is not possible.
            response = webClient.OpenRead(updateUrl);
            if (response != null) response.Close();

            response?.Dispose();
            return true;
        }
        catch (Exception)
        {
            return false;
        }
        finally
        {
            response?.Dispose();
        }
    }

    private string GetTargetPath(string softwareName)
    {
        // The target is <Desktop>\<softwareName>.zip. A name of "App" gives App.zip on the current
        // user's desktop.
        var desktopFolder = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
        return Path.Combine(desktopFolder, softwareName + ".zip");
    }

    #endregion methods
}
