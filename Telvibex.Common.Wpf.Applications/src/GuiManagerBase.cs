/*
 * Base for an application's shared user interface manager, holding the logging service and event
 * aggregator taken from the service manager, the current language, and a license payload from
 * which the demo flag is derived.
 */
using Prism.Events;
using Telvibex.LoggingService;
using Telvibex.PrismEvents;
using Telvibex.PrismServices;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Telvibex.Common.Wpf.Applications
{
    public abstract class GuiManagerBase : IGuiManager, INotifyPropertyChanged
    {
        #region Constructors

        // Klasse für gemeinsame Oberfläche der Applikation

        public GuiManagerBase()
        {
            // Any resolve failure is swallowed and leaves the fields null, so derived code has to
            // expect a null logger or aggregator.
            try
            {
                _loggingService = PrismServiceManager.Instance.Resolve<ILoggingService>();
                _eventAggregator = PrismServiceManager.Instance.Resolve<IEventAggregator>();
            }
            catch(Exception)
            {
            }
        }

        #endregion

        #region

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
        #region Public properties

        public string CurrentLanguage { get; set; }

        /// <summary>
        /// True while no license payload is stored or its FullVersion is false.
        /// </summary>
        public bool DemoVersion=> _payloadLicenseChecked==null || _payloadLicenseChecked?.FullVersion == false;

        public IEventAggregator EventAggregator => _eventAggregator;

        #endregion

        #region protected methods

        protected virtual void OnPropertyChanged([CallerMemberName]string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion protected methods

        #region Protected fields

        protected IEventAggregator _eventAggregator;
        protected ILoggingService _loggingService;
        /// <summary>
        /// Nothing in this class assigns it, so DemoVersion stays true until a derived class stores
        /// a payload.
        /// </summary>
        protected LicenseCheckedPayload _payloadLicenseChecked;

        #endregion Protected fields
    }
}
