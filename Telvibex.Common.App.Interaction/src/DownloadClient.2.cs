using System;
using System.IO;
using System.Net;
using System.Threading.Tasks;

namespace Telvibex.Common.App.Interaction
{
    public class DownloadClient : IDisposable
    {
        private WebClient _webClient;
        private bool _canceled;

        public DownloadClient(WebClient webClient)
        {
            _webClient = webClient;
            _webClient.DownloadDataCompleted += (sender, args) => { DownloadDataCompleted?.Invoke(sender, args); };
            _webClient.DownloadProgressChanged += (sender, args) => { DownloadProgressChanged?.Invoke(sender, args); };
        }

        public event EventHandler<DownloadDataCompletedEventArgs> DownloadDataCompleted;

        public event EventHandler<DownloadProgressChangedEventArgs> DownloadProgressChanged;

        public WebProxy Proxy
        {
            set
            {
                _webClient.Proxy = value;
            }
        }

        public void CancelAndDispose()
        {
            _canceled = true;
            _webClient?.CancelAsync();
            Dispose();
        }

        public void Dispose()
        {
            _webClient?.Dispose();
        }

        public async Task DownloadFileTaskAsync(string updateUrl, string targetPath)
        {
            try
            {
                await _webClient.DownloadFileTaskAsync(updateUrl, targetPath);
            }
            catch (Exception e) when (e is OperationCanceledException || _canceled)
            {
                // On .NET (Core) a download stopped by CancelAndDispose ends as a cancelled task, or,
                // when a read that waits for data ends only with the connection, as another failure;
                // either is the user's abort, which the caller knows by the WebException RequestCanceled.
                throw new WebException("The request was canceled.", WebExceptionStatus.RequestCanceled);
            }
        }

        public Stream OpenRead(string updateUrl)
        {
            return _webClient.OpenRead(updateUrl);
        }
    }
}
