/*
 * Opens a web address through the shell and reports the outcome as a return code instead of an
 * exception.
 */
using System;
using System.Diagnostics;
using System.ComponentModel;

namespace Telvibex.Common.Wpf
{
    public abstract class Internet
    {
        private const int E_FAIL = unchecked((int)0x80004005);

        /// <returns>0 bei Erfolg, -2 bei Win32Exceptions, ansonsten -1</returns>
        public static int OpenBrowser(string url, out string result)
        {
            result = null;

            try
            {
                // Going through the shell opens a URL in the default browser.
                Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
                return 0;
            }
            catch (Win32Exception wExc)
            {
                if (wExc.ErrorCode == E_FAIL)
                {
                    // The message is returned only for E_FAIL. Other Win32 errors give -2 with
                    // result left null.
                    result = wExc.Message;
                }

                return -2;
            }
            catch (Exception ex)
            {
                result = ex.Message;
                return -1;
            }
        }
    }
}
