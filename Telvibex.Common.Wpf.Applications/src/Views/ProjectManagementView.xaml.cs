/*
 * Project management control that creates its view model on first load and turns the view model's
 * callbacks into events: new, load, save, save-as and print preview requests, plus a data-updated
 * event on every view model property change. Its public methods forward commands and data into the
 * view model and read a snapshot back out. All of them do nothing or return null until Loaded has
 * run.
 */
using Telvibex.Common.App.UI.Views;
using Telvibex.Common.Wpf.Applications.DataExchange;
using Telvibex.Common.Wpf.Applications.ViewModels;
using System;
using System.ComponentModel;
using System.Windows;

namespace Telvibex.Common.Wpf.Applications.Views
{
    public partial class ProjectManagementView : UserControlBase
    {
        #region Constructors

        public ProjectManagementView()
        {
            InitializeComponent();

            // This value is read only when the view model is built, so changes after the first
            // Loaded have no effect; the same holds for FileExtension and FilesFilter.
            HaveToAskByNewProject = true;

            Loaded += LoadedHandler;
        }

        #endregion Constructors

        #region Events

        public event RoutedEventHandler LoadProjectClick;

        public event RoutedEventHandler NewProjectClick;

        public event RoutedEventHandler PrintPreviewProjectClick;

        public event RoutedEventHandler ProjectDataUpdated;

        public event RoutedEventHandler SaveAsProjectClick;

        public event RoutedEventHandler SaveProjectClick;

        #endregion Events

        /// <summary>
        /// Null until the first Loaded event; every member checks it before use.
        /// </summary>
        private ProjectManagementViewModel _viewModel;

        #region Public properties

        public string FileExtension { get; set; }

        public string FilesFilter { get; set; }

        public string ProjectFilePath
        {
            get => (string) GetValue(ProjectFilePathProperty);
            // Only this setter pushes the path into the view model, because a binding writes the
            // dependency property directly and skips it; before Loaded the value is kept only in
            // the dependency property.
            set
            {
                SetValue(ProjectFilePathProperty, value);
                if (_viewModel != null)
                    _viewModel.CurrentProjectFilePath = value;
            }
        }

        public string ProjectName => _viewModel?.ProjectBezeichnung;

        #endregion Public properties

        public static readonly DependencyProperty ProjectFilePathProperty =
            DependencyProperty.Register("ProjectFilePath", typeof(string), typeof(ProjectManagementView),
                new PropertyMetadata(null));

        #region Public methods

        public bool HaveToAskByNewProject { get; set; }

        /// <summary>
        /// Builds a fresh snapshot of the view model's fields on each call, or returns null before
        /// the first load.
        /// </summary>
        public ProjectManagementBaseData GetProjectBaseData()
        { 
            if (_viewModel == null)
                return null;
            return new ProjectManagementBaseData
            {
                Bearbeiter = _viewModel.ProjectBearbeiter,
                Beschreibung = _viewModel.ProjectBeschreibung,
                FilePath = _viewModel.CurrentProjectFilePath,
                Name = _viewModel.ProjectBezeichnung,
                LetzteBearbeitung = _viewModel.LetzteBearbeitung
            };
        }

        public void LoadProject() { _viewModel?.LoadProject(); }

        public void NewProject() { _viewModel?.NewProject(); }

        public void SaveAsProject() { _viewModel?.SaveAsProject(); }

        public void SaveProject() { _viewModel?.SaveProject(); }

        /// <summary>
        /// Ignored entirely before the first load; the path goes through ProjectFilePath last, so
        /// both the dependency property and the view model receive it, while dataVersion reaches
        /// only the view model.
        /// </summary>
        public void UpdateData(string projectName,
            string projectBearbeiter,
            string projectBeschreibung,
            string filePath,
            DateTime? letzteBearbeitung,
            string dataVersion)
        {
            if (_viewModel == null)
                return;
            _viewModel.ProjectBearbeiter = projectBearbeiter;
            _viewModel.ProjectBezeichnung = projectName;
            _viewModel.ProjectBeschreibung = projectBeschreibung;
            _viewModel.LetzteBearbeitung = letzteBearbeitung;
            _viewModel.DataVersion = dataVersion;
            ProjectFilePath = filePath;
        }

        #endregion Public methods

        #region Private methods

        private void LoadedHandler(object sender, RoutedEventArgs e)
        {
            // Loaded fires again whenever the control is re-added to the visual tree, so this
            // guard keeps one view model and one set of subscriptions.
            if (_viewModel == null)
            {
                _viewModel = new ProjectManagementViewModel(
                    FileExtension,
                    FilesFilter, HaveToAskByNewProject);

                DataContext = _viewModel;

                // Fires on a change to any property; unlike GetProjectBaseData, the snapshot
                // carries no LetzteBearbeitung, and it is passed as the Source of RoutedEventArgs
                // without a routed event, so handlers read it from e.Source.
                _viewModel.PropertyChanged +=
                    delegate(object o, PropertyChangedEventArgs args)
                    {
                        var data = new ProjectManagementBaseData
                        {
                            Bearbeiter = _viewModel.ProjectBearbeiter,
                            Beschreibung = _viewModel.ProjectBeschreibung,
                            FilePath = _viewModel.CurrentProjectFilePath,
                            Name = _viewModel.ProjectBezeichnung
                        };
                        var rea = new RoutedEventArgs(null, data);
                        ProjectDataUpdated?.Invoke(this, rea);
                    };

                _viewModel.OnNewProject += () =>
                {
                    // A new project carries no payload; load passes the chosen file path, and the
                    // save, save-as and print preview handlers pass the view model's data, each as
                    // Source.
                    var rea = new RoutedEventArgs();
                    NewProjectClick?.Invoke(this, rea);
                };
                _viewModel.OnLoadProject += (string filePath) =>
                {
                    var rea = new RoutedEventArgs(null, filePath);
                    LoadProjectClick?.Invoke(this, rea);
                };
                _viewModel.OnSaveProject += (ProjectManagementBaseData pmData) =>
                {
                    var rea = new RoutedEventArgs(null, pmData);
                    SaveProjectClick?.Invoke(this, rea);
                };
                _viewModel.OnSaveAsProject += (ProjectManagementBaseData pmData) =>
                {
                    var rea = new RoutedEventArgs(null, pmData);
                    SaveAsProjectClick?.Invoke(this, rea);
                };
                _viewModel.OnPrintPreviewProject += (ProjectManagementBaseData pmData) =>
                {
                    var rea = new RoutedEventArgs(null, pmData);
                    PrintPreviewProjectClick?.Invoke(this, rea);
                };
            }
        }

        #endregion Private methods
    }
}
