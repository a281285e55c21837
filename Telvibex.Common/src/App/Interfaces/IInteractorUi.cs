using System;
using Telvibex.Common.App.Dto;

namespace Telvibex.Common.App.Interfaces
{
    /// <summary>
    /// The main window as the shell (Telvibex.Common.App.Interaction ProgramBase) sees it: the window raises the user's
    /// choices through these delegates, and the shell reports connection and licence state back.
    /// Implemented by Telvibex.Common.App.UI MainWindowBase and AppMainWindowBase.
    /// </summary>
    public interface IInteractorUi
    {
        Action<LicenseActivation, string> OnActivateLicense { get; set; }

        Func<bool?> OnIsLicenseActivated { get; set; }

        Action<string> OnLanguageChanged { get; set; }

        Action OnNextWithoutInternetConnection { get; set; }

        Action OnResetLicense { get; set; }

        Action<ProxySettings> OnServiceConnectionAccept { get; set; }

        /// <summary>
        /// Returns null when the connection works, else the message to show.
        /// </summary>
        Func<ProxySettings, string> OnServiceConnectionTest { get; set; }

        void Close();

        bool ShowConnectionWindow(ProxySettings proxySettings);

        void UpdateServiceConnection(bool available);

        void UpdateSoftwareVersionInfoForDemoversion();

        void UpdateSoftwareVersionInfoForFullVersion(string lizenzNehmer, string nutzungsZeitraum, bool allCustomerProductsUseable);
    }
}
