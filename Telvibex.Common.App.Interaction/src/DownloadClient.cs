/*
 * Wraps a supplied WebClient for downloads, re-raising its completion and progress events as this
 * class's own events and passing the proxy, file downloads and stream reads straight through;
 * disposing this object disposes the wrapped client.
 */
using System;
using System.Net;
using System.Threading.Tasks;

namespace Telvibex.Common.App.Interaction
{
    public class DownloadClient : IDisposable
    {
        private WebClient _webClient;

        /// <summary>
        /// The client must not be null, since both event hookups dereference it; the lambdas read
        /// the events when raised, so handlers added after construction still fire.
        /// </summary>
        public DownloadClient(WebClient webClient)
        {
            _webClient = webClient;
            _webClient.DownloadDataCompleted += (sender, args) => DownloadDataCompleted?.Invoke(sender, args);
            _webClient.DownloadProgressChanged += (sender, args) => DownloadProgressChanged?.Invoke(sender, args);
        }

        public event EventHandler<DownloadDataCompletedEventArgs> DownloadDataCompleted;

        public event EventHandler<DownloadProgressChangedEventArgs> DownloadProgressChanged;

        public WebProxy Proxy
        {
            set => _webClient.Proxy = value;
        }

        /// <summary>
        /// Cancels any pending async transfer before disposing the wrapped client.
        /// </summary>
        public void CancelAndDispose()
        {
            _webClient?.CancelAsync();
            Dispose();
        }

        public void Dispose()
        {
            _webClient?.Dispose();
        }

        public Task DownloadFileTaskAsync(string updateUrl, string targetPath)
        {
            return _webClient.DownloadFileTaskAsync(updateUrl, targetPath);
        }

        public System.IO.Stream OpenRead(string updateUrl)
        {
            return _webClient.OpenRead(updateUrl);
        }
    }
}
