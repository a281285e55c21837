/*
 * Tests the address-format check, and SendTextMail against an in-process SmtpServer on loopback. A
 * free port is found by opening and stopping a TcpListener on port 0, and the SMTP server is then
 * bound to that port. ReceivingStore completes a task with the recipients and raw text of the
 * first message saved. Three sends follow: a good one with an attachment, one with an odd
 * attachment argument list, and one after the server is cancelled.
 */
using System;
using System.Buffers;
using System.Collections.Generic;
using System.Net;
using System.Net.Mail;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using SmtpServer;
using SmtpServer.Protocol;
using SmtpServer.Storage;
using Telvibex.Common;
using Xunit;

namespace Common.Tests
{
    public class EMailTests
    {
        [Fact]
        public void ChecksTheAddressFormat()
        {
            Assert.True(EMail.IsCorrectMailAddressFormat("Max.Muster+info@Firma-x.example.de"));
            Assert.False(EMail.IsCorrectMailAddressFormat("max.muster@firma"));
            Assert.False(EMail.IsCorrectMailAddressFormat(" "));
            Assert.False(EMail.IsCorrectMailAddressFormat(null));
        }

        [Fact]
        public async Task SendTextMail_DeliversToTheSmtpServer_AndReportsAnOddAttachmentListOrAFailedSend()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            // Stopping the listener frees the port the OS picked so the SMTP server can bind it.
            listener.Stop();

            var store = new ReceivingStore();
            var options = new SmtpServerOptionsBuilder().ServerName("localhost")
                .Endpoint(b => b.Endpoint(new IPEndPoint(IPAddress.Loopback, port))).Build();
            var services = new SmtpServer.ComponentModel.ServiceProvider();
            services.Add(store);
            var server = new SmtpServer.SmtpServer(options, services);
            using var cts = new CancellationTokenSource();
            Task running = server.StartAsync(cts.Token);

            // A client handed in by the caller carries host and port.
            var client = new SmtpClient(IPAddress.Loopback.ToString(), port);
            string result = null;
            // The semicolon-separated list and the following address arrive at the server as three
            // separate recipients, and the byte array goes out under the name anhang.bin.
            int rc = EMail.SendTextMail(ref client, "absender@firma.example", "a@firma.example;b@firma.example", "c@firma.example", null,
                "Betreff", "Hallo", null, false, null, MailPriority.Normal, false, ref result, new byte[] { 1, 2, 3 }, "anhang.bin");

            // 0 is the success code; the failures below return -1 with the reason in result.
            Assert.Equal(0, rc);
            (List<string> to, string text) = await store.Received.Task.WaitAsync(TimeSpan.FromSeconds(10));
            Assert.Equal(new[] { "a@firma.example", "b@firma.example", "c@firma.example" }, to);
            Assert.Contains("Subject: Betreff", text);
            Assert.Contains("anhang.bin", text);

            // A single byte array without a name leaves the attachment arguments odd in number,
            // and the send is refused with the message checked below.
            rc = EMail.SendTextMail(ref client, "absender@firma.example", "a@firma.example", null, null, "x", "y", null, false, null,
                MailPriority.Normal, false, ref result, new byte[] { 1 });
            Assert.Equal(-1, rc);
            Assert.Equal("ungerade Zahl an Parametern (Anhang + Anhangname)", result);

            cts.Cancel();
            // WhenAny waits for the server task without rethrowing the cancellation.
            await Task.WhenAny(running);

            // With the server gone the send fails, and that is reported.
            result = null;
            rc = EMail.SendTextMail(ref client, "absender@firma.example", "a@firma.example", null, null, "x", "y", null, false, null,
                MailPriority.Normal, false, ref result);
            Assert.Equal(-1, rc);
            Assert.NotNull(result);
            client.Dispose();
        }

        private class ReceivingStore : MessageStore
        {
            /// <summary>
            /// Only the first saved message sets the result; later saves find the task already
            /// completed.
            /// </summary>
            public TaskCompletionSource<(List<string>, string)> Received { get; } = new(TaskCreationOptions.RunContinuationsAsynchronously);

            public override Task<SmtpResponse> SaveAsync(ISessionContext context, IMessageTransaction transaction, ReadOnlySequence<byte> buffer, CancellationToken cancellationToken)
            {
                var to = new List<string>();
                // User and host are joined again to compare full addresses.
                foreach (var mailbox in transaction.To) to.Add(mailbox.User + "@" + mailbox.Host);
                Received.TrySetResult((to, Encoding.UTF8.GetString(buffer.ToArray())));
                // Answering Ok lets the client finish its send, which SendTextMail reports as 0.
                return Task.FromResult(SmtpResponse.Ok);
            }
        }
    }
}
