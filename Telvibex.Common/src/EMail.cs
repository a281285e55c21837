using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Text.RegularExpressions;
using System.Threading;
using Telvibex.Constants;

namespace Telvibex.Common
{
    /// <summary>
    /// Api for sending eMails.
    /// </summary>
    public abstract class EMail
    {
        /// <summary>
        /// Determines whether [is correct mail address format] [the specified e mail].
        /// </summary>
        /// <param name="eMail">The e mail.</param>
        /// <returns>
        /// 	<c>true</c> if [is correct mail address format] [the specified e mail]; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsCorrectMailAddressFormat(string eMail)
        {
            try
            {
                if (eMail.Trim() == string.Empty)
                {
                    return false;
                }

                Regex emailRegex = new Regex(Sonst.PATTERN_EMAIL_VALIDIERUNG);
                return emailRegex.IsMatch(eMail.ToLower());
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Send text mails
        /// </summary>
        /// <param name="smtpClient">The SMTP client.</param>
        /// <param name="from">From.</param>
        /// <param name="to">To.</param>
        /// <param name="cc">The cc.</param>
        /// <param name="bcc">The bcc.</param>
        /// <param name="subject">The subject.</param>
        /// <param name="body">The body.</param>
        /// <param name="ipSmtpServer">The ip SMTP server.</param>
        /// <param name="clientAuthentication">if set to <c>true</c> [client authentication].</param>
        /// <param name="authPwd">The auth PWD.</param>
        /// <param name="priority">The priority.</param>
        /// <param name="isBodyHtml">if set to <c>true</c> [is body HTML].</param>
        /// <param name="result">The result.</param>
        /// <param name="anhaenge">The anhaenge.</param>
        /// <returns></returns>
        public static int SendTextMail(ref SmtpClient smtpClient, string from, string to, string cc, string bcc, string subject, string body, string ipSmtpServer, bool clientAuthentication, string authPwd, MailPriority priority, bool isBodyHtml, ref string result, params object[] anhaenge)
        {
            try
            {
                if (smtpClient == null)
                {
                    smtpClient = CreateSmtpClient(@from, ipSmtpServer, clientAuthentication, authPwd);
                }

                string[] receiverAddresses = to.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                MailMessage mailmessage = new MailMessage();
                mailmessage.From = new MailAddress(from);
                mailmessage.IsBodyHtml = isBodyHtml;
                SplitAndAddReceiver(receiverAddresses, cc, bcc, mailmessage);

                mailmessage.Subject = subject;
                mailmessage.Body = body;
                mailmessage.Priority = priority;

                // Anhaenge
                System.Collections.Generic.List<FileStream> fileStreams = new System.Collections.Generic.List<FileStream>();
                Attachment attachment = null;
                MemoryStream memoryStream = null;
                try
                {
                    if (anhaenge != null)
                    {
                        int anhangLength = anhaenge.GetLength(0);
                        if (anhangLength % 2 != 0)
                        {
                            throw new Exception("ungerade Zahl an Parametern (Anhang + Anhangname)");
                        }

                        for (int i = 0; i < anhangLength; i += 2)
                        {
                            object anhang = anhaenge[i];
                            string anhangName = (string)anhaenge[i + 1];
                            if (anhang is string)
                            {
                                string filePath = (string)anhang;
                                if (filePath.Trim() != string.Empty)
                                {
                                    if (CanOpenFile(filePath) != 0)
                                    {
                                        throw new Exception("CanOpenFile(" + filePath + ") failed");
                                    }

                                    FileStream fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read);
                                    fileStreams.Add(fileStream);
                                    attachment = new Attachment(fileStream, anhangName);
                                    mailmessage.Attachments.Add(attachment);
                                }
                            }
                            else if (anhang.GetType() == typeof(byte[]))
                            {
                                byte[] byteArray = (byte[])anhang;

                                memoryStream = new MemoryStream(byteArray);
                                attachment = new Attachment(memoryStream, anhangName);
                                mailmessage.Attachments.Add(attachment);
                            }
                        }
                    }

                    smtpClient?.Send(mailmessage);
                }
                finally
                {
                    foreach (FileStream fileStream in fileStreams)
                    {
                        fileStream.Close();
                        fileStream.Dispose();
                    }

                    if (memoryStream != null)
                    {
                        memoryStream.Close();
                        memoryStream.Dispose();
                    }

                    if (attachment != null)
                    {
                        attachment.Dispose();
                    }
                }

                return 0;
            }
            catch (Exception ex)
            {
                result = ex.Message;
                return -1;
            }
        }

        /// <summary>
        /// Sendet Text-Mails und dispost gleichzeitg den SmtpClient.
        /// </summary>
        /// <param name="from">From.</param>
        /// <param name="to">To.</param>
        /// <param name="cc">The cc.</param>
        /// <param name="bcc">The bcc.</param>
        /// <param name="subject">The subject.</param>
        /// <param name="body">The body.</param>
        /// <param name="ipSmtpServer">The ip SMTP server.</param>
        /// <param name="clientAuthentication">if set to <c>true</c> [client authentication].</param>
        /// <param name="authPwd">The auth PWD.</param>
        /// <param name="priority">The priority.</param>
        /// <param name="isBodyHtml">if set to <c>true</c> [is body HTML].</param>
        /// <param name="result">The result.</param>
        /// <param name="anhaenge">The anhaenge.</param>
        /// <returns></returns>
        public static int SendTextMailAndDisposeSmtpClient(string from, string to, string cc, string bcc, string subject, string body, string ipSmtpServer, bool clientAuthentication, string authPwd, MailPriority priority, bool isBodyHtml, ref string result, params object[] anhaenge)
        {
            SmtpClient smtpClient = null;
            try
            {
                return SendTextMail(ref smtpClient, from, to, cc, bcc, subject, body, ipSmtpServer, clientAuthentication, authPwd, priority, isBodyHtml, ref result, anhaenge);
            }
            catch (Exception ex)
            {
                result = ex.Message;
                return -1;
            }
            finally
            {
                smtpClient?.Dispose();
            }
        }

        /// <summary>
        /// Kann die Datei geöffnet werden mit Leseberechtigung.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="timeoutSec">The timeout in seconds.</param>
        /// <returns>
        /// </returns>
        private static int CanOpenFile(string path, int timeoutSec = 10)
        {
            int retryDelayMs = timeoutSec * 1000 / 10;
            try
            {
                for (int i = 0; i < 10; i++)
                {
                    FileStream stream = null;
                    try
                    {
                        if (!File.Exists(path))
                        {
                            Thread.Sleep(retryDelayMs);
                            continue;
                        }

                        stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read);
                        if (stream.CanRead)
                        {
                            return 0;
                        }
                    }
                    catch
                    {
                        Thread.Sleep(retryDelayMs);
                    }
                    finally
                    {
                        if (stream != null)
                        {
                            stream.Close();
                            stream.Dispose();
                        }
                    }
                }

                return -2;
            }
            catch
            {
                return -1;
            }
        }

        /// <summary>
        /// Creates the SMTP client.
        /// </summary>
        /// <param name="userName">Name of the user.</param>
        /// <param name="ipSmtpServer">The ip SMTP server.</param>
        /// <param name="clientAuthentication">if set to <c>true</c> [client authentication].</param>
        /// <param name="authPwd">The auth PWD.</param>
        /// <returns></returns>
        private static SmtpClient CreateSmtpClient(string userName, string ipSmtpServer, bool clientAuthentication, string authPwd)
        {
            SmtpClient smtpClient = new SmtpClient(ipSmtpServer);
            if (clientAuthentication)
            {
                NetworkCredential networkCredential = new NetworkCredential(userName, authPwd);
                smtpClient.Timeout = 30000;
                smtpClient.UseDefaultCredentials = false;
                smtpClient.Credentials = networkCredential;
            }
            else
            {
                smtpClient.UseDefaultCredentials = true;
                smtpClient.Timeout = 30000;
                smtpClient.Credentials = CredentialCache.DefaultNetworkCredentials;
            }

            return smtpClient;
        }

        /// <summary>
        /// Splits the and add receiver.
        /// </summary>
        /// <param name="receiverAddresses">The receiver addresses.</param>
        /// <param name="ccAdresses">The cc adresses.</param>
        /// <param name="bccAdresses">The BCC adresses.</param>
        /// <param name="mailmessage">The mailmessage.</param>
        private static void SplitAndAddReceiver(string[] receiverAddresses, string ccAdresses, string bccAdresses, MailMessage mailmessage)
        {
            if (receiverAddresses.GetLength(0) > 0)
            {
                for (int i = 0; i < receiverAddresses.GetLength(0); i++)
                {
                    mailmessage.To.Add(receiverAddresses[i]);
                }
            }

            if (ccAdresses != null)
            {
                receiverAddresses = ccAdresses.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                if (receiverAddresses.GetLength(0) > 0)
                {
                    foreach (string td in receiverAddresses)
                    {
                        mailmessage.CC.Add(td);
                    }
                }
            }

            if (bccAdresses != null)
            {
                receiverAddresses = bccAdresses.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                if (receiverAddresses.GetLength(0) > 0)
                {
                    foreach (string td in receiverAddresses)
                    {
                        mailmessage.Bcc.Add(td);
                    }
                }
            }
        }
    }
}
