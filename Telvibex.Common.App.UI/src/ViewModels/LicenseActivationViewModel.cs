/*
 * Backs the licence activation dialog, where the user enters user name, password, e-mail, customer
 * number and optionally a licensee, then picks a .lic file and either activates or chooses the
 * demo version. Activation packs the entries into a LicenseActivation and hands it, with the file
 * path, to the interactor's OnActivateLicense callback. Both choices then invoke OnCloseAction,
 * and the caller can read UsingDemoversion afterwards to tell them apart.
 */
using System;
using System.Windows.Input;
using Telvibex.Common.App.Dto;
using Telvibex.Common.App.Interfaces;
using Telvibex.MVVM;
using Microsoft.Win32;

namespace Telvibex.Common.App.UI.ViewModels
{
    public class LicenseActivationViewModel : BaseViewmodel
    {
        #region construction

        /// <summary>
        /// The interactor is read when activation runs, so it must be non-null by then.
        /// </summary>
        public LicenseActivationViewModel(IInteractorUi ui)
        {
            _interactorUi = ui;
        }

        #endregion

        #region public properties

        public ICommand CmdActivateLicense
        {
            get
            {
                return _cmdActivateLicense ?? (_cmdActivateLicense = new RelayCommand(CmdActivateLicense_Execute,
                           CmdActivateLicense_CanExecute));
            }
        }

        public ICommand CmdLoadLicenseFile
        {
            get
            {
                return _cmdLoadLicenseFile ?? (_cmdLoadLicenseFile = new RelayCommand(CmdLoadLicenseFile_Execute,
                           CmdLoadLicenseFile_CanExecute));
            }
        }

        public ICommand CmdOpenHomepage
        {
            get
            {
                return _cmdOpenHomepage ?? (_cmdOpenHomepage = new RelayCommand(CmdOpenHomepage_Execute));
            }
        }

        public ICommand CmdUseDemoVersion
        {
            get
            {
                return _cmdUseDemoVersion ?? (_cmdUseDemoVersion = new RelayCommand(CmdUseDemoVersion_Execute));
            }
        }

        public string EMail
        {
            get
            {
                return _eMail;
            }
            set
            {
                _eMail = value;
            }
        }

        public string KundenNummer
        {
            get
            {
                return _kundenNummer;
            }
            set
            {
                _kundenNummer = value;
            }
        }

        public string LicenseFileSourcePath
        {
            get
            {
                return _licenseFileSourcePath;
            }
            set
            {
                _licenseFileSourcePath = value;
                // Announces only NameOfLicenseFile, the display form of the path.
                NotifyPropertyChanged(m => NameOfLicenseFile);
            }
        }

        public string LizenzNehmer
        {
            get
            {
                return _lizenzNehmer;
            }
            set
            {
                _lizenzNehmer = value;
            }
        }

        public string NameOfLicenseFile
        {
            get
            {
                // Returns just the file name, e.g. C:\Lic\a.lic gives a.lic; a null, empty or
                // whitespace path gives null.
                if (!String.IsNullOrWhiteSpace(_licenseFileSourcePath))
                    return System.IO.Path.GetFileName(_licenseFileSourcePath);
                return null;
            }
        }
        /// <summary>
        /// Invoked after activation and after choosing the demo; when unset, neither command closes
        /// anything.
        /// </summary>
        public Action OnCloseAction { get; set; }

        public string Password
        {
            get
            {
                return _password;
            }
            set
            {
                _password = value;
            }
        }
        public string UserName
        {
            get
            {
                return _userName;
            }
            set
            {
                _userName = value;
            }
        }
        /// <summary>
        /// Stays false after activation; only the demo command sets it, and nothing here resets it.
        /// </summary>
        public bool UsingDemoversion { get; set; }
        #endregion

        #region private methodes

        private bool CmdActivateLicense_CanExecute(object obj)
        {
            // All five entries must contain non-whitespace text; the licensee is optional.
            return !String.IsNullOrWhiteSpace(UserName) &&
                   !String.IsNullOrWhiteSpace(Password) &&
                   !String.IsNullOrWhiteSpace(EMail) &&
                   !String.IsNullOrWhiteSpace(KundenNummer) &&
                   !String.IsNullOrWhiteSpace(LicenseFileSourcePath);
        }

        private void CmdActivateLicense_Execute(object obj)
        {
            var license =
                new LicenseActivation
                    {
                        EMail = EMail,
                        KundenNummer = KundenNummer,
                        UserName = UserName,
                        Password = Password,
                        Lizenznehmer = LizenzNehmer,
                    };

            // The callback runs before OnCloseAction, so it sees the dialog still open; if the
            // interactor has no callback, the dialog still closes.
            _interactorUi.OnActivateLicense?.Invoke(license, LicenseFileSourcePath);

            OnCloseAction?.Invoke();
        }

        private bool CmdLoadLicenseFile_CanExecute(object obj)
        {
            return true;
        }

        private void CmdLoadLicenseFile_Execute(object obj)
        {
            // Allows one file and filters to .lic; RestoreDirectory resets the working directory
            // after the dialog closes.
            var openFileDialog = new OpenFileDialog
            {
                Multiselect = false,
                DefaultExt = ".lic",
                Filter = @"Telvibex license files (*.lic)|*.lic",
                RestoreDirectory = true,
            };

            var result = openFileDialog.ShowDialog();
            // ShowDialog returns a nullable bool; cancelling or closing leaves the previously
            // chosen path unchanged.
            if (result == true)
            {
                LicenseFileSourcePath = openFileDialog.FileName;
            }
        }

        private void CmdOpenHomepage_Execute(object obj)
        {
        }

        private void CmdUseDemoVersion_Execute(object obj)
        {
            // The flag is set before closing so whoever reacts to the close already sees it.
            UsingDemoversion = true;
            OnCloseAction?.Invoke();
        }
        #endregion

        #region fields

        private readonly IInteractorUi _interactorUi;
        private ICommand _cmdActivateLicense;
        private ICommand _cmdLoadLicenseFile;
        private ICommand _cmdOpenHomepage;
        private ICommand _cmdUseDemoVersion;
        private string _eMail;
        private string _kundenNummer;
        private string _licenseFileSourcePath;
        private string _lizenzNehmer;
        private string _password;
        private string _userName;
        #endregion
    }
}
