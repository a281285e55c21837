using System;
using System.IO;
using System.Net;
using System.Threading.Tasks;

namespace Telvibex.Common.App.Interaction
{
    public class DownloadClient : IDisposable
    {
        private WebClient _webClient;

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
            catch (OperationCanceledException)
            {
                // On .NET (Core) a download cancelled by CancelAndDispose ends as a cancelled task;
                // the caller reports the WebException RequestCanceled as aborted by the user.
                throw new WebException("The request was canceled.", WebExceptionStatus.RequestCanceled);
            }
        }

        public Stream OpenRead(string updateUrl)
        {
            return _webClient.OpenRead(updateUrl);
        }
    }
}
