namespace Telvibex.Common.Wpf
{
    using System;
    using System.Diagnostics;

    /// <summary>
    /// Provides static utility methods for interacting with the internet, such as opening URLs in the default browser.
    /// </summary>
    public abstract class Internet
    {
        /// <summary>
        /// Opens a URL in the default browser.
        /// </summary>
        /// <param name="url">URL to be open in the default browser.</param>
        /// <param name="result">Returned error or info message.</param>
        /// <returns>An integer indicating the success or failure of the operation.</returns>
        /// <remarks>
        /// Returns:
        /// <list type="bullet">
        /// <item>Zero (0) if the URL was opened successfully.</item>
        /// <item>Minus two (-2) if the system could not start the browser for the URL.</item>
        /// <item>Minus one (-1) if any other error occurs.</item>
        /// </list>
        /// </remarks>
        public static int OpenBrowser(string url, out string result)
        {
            // The out value must be set before any return; it stays null on success.
            result = null;
            try
            {
                // On .NET Framework this goes through the shell, so the URL opens in whatever
                // handler is registered for it.
                Process.Start(url);
                return 0;
            }
            catch (System.ComponentModel.Win32Exception exception)
            {
                // Other codes leave result null, yet -2 is still returned.
                if (exception.ErrorCode == -2147467259)
                {
                    result = exception.Message;
                }

                return -2;
            }
            catch (Exception exception)
            {
                // Failures not raised as Win32Exception all map to -1.
                result = exception.Message;
                return -1;
            }
        }
    }
}
