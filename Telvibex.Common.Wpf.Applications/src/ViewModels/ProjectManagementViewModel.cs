using System;
using Telvibex.MVVM;
using System.Windows;
using System.Windows.Input;

namespace Telvibex.Common.Wpf.Applications.ViewModels
{
    /// <summary>
    /// ViewModel für die Verwaltung von Projekten
    /// </summary>
    public class ProjectManagementViewModel : BaseViewmodel
    {
        private readonly string _fileExtension;
        private readonly string _filesFilter;
        private readonly bool _haveToAskByNewProject;

        private ICommand _cmdLoadProject = null;
        private ICommand _cmdNewProject = null;
        private ICommand _cmdSaveAsProject = null;
        private ICommand _cmdSaveProject = null;
        private ICommand _cmdPrintPreview = null;
        private string _currentProjectFilePath = null;
        private string _dataVersion = null;
        private DateTime? _letzteBearbeitung = null;
        private string _projectBearbeiter = null;
        private string _projectBeschreibung = null;
        private string _projectBezeichnung = null;

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="fileExtension">Dateiendung der Projektdateien</param>
        /// <param name="filesFilter">Filter für die Dateidialoge</param>
        /// <param name="haveToAskByNewProject">true, wenn vor dem Anlegen eines neuen Projekts nachgefragt werden soll</param>
        public ProjectManagementViewModel(string fileExtension, string filesFilter, bool haveToAskByNewProject)
        {
            _fileExtension = fileExtension;
            _filesFilter = filesFilter;
            _haveToAskByNewProject = haveToAskByNewProject;
        }

        /// <summary>
        /// Commando zum Laden eines Projekts
        /// </summary>
        public ICommand CmdLoadProject
        {
            // Each command is created on first access and then reused, so bindings and CanExecute
            // requery always see the same instance.
            get { return _cmdLoadProject ?? (_cmdLoadProject = new RelayCommand(CmdLoadProject_Execute)); }
        }

        /// <summary>
        /// Commando zum Anlegen eines neuen Projekts
        /// </summary>
        public ICommand CmdNewProject
        {
            get { return _cmdNewProject ?? (_cmdNewProject = new RelayCommand(CmdNewProject_Execute)); }
        }
        /// <summary>
        /// Commando zum Ansehen der Druckvorschau
        /// </summary>
        public ICommand CmdPrintPreview
        {
            get { return _cmdPrintPreview ?? (_cmdPrintPreview = new RelayCommand(CmdPrintPreview_Execute, CmdPrintPreview_CanExecute)); }
        }

        /// <summary>
        /// Commando zur Speicherung des Projekts unter einem anderem Namen (neuer Projektdatei)
        /// </summary>
        public ICommand CmdSaveAsProject
        {
            get { return _cmdSaveAsProject ?? (_cmdSaveAsProject = new RelayCommand(CmdSaveAsProject_Execute, CmdSaveAsProject_CanExecute)); }
        }

        /// <summary>
        /// Commando zur Speicherung des Projekts unter dem aktuellen Dateinamen
        /// </summary>
        public ICommand CmdSaveProject
        {
            get { return _cmdSaveProject ?? (_cmdSaveProject = new RelayCommand(CmdSaveProject_Execute, CmdSaveProject_CanExecute)); }
        }
        /// <summary>
        /// pfad  des aktuellen Projekts
        /// </summary>
        public string CurrentProjectFilePath
        {
            get { return _currentProjectFilePath; }
            set { SetField(ref _currentProjectFilePath, value); }
        }

        /// <summary>
        /// Datenversion der Datei
        /// </summary>
        public string DataVersion
        {
            get { return _dataVersion; }
            set { SetField(ref _dataVersion, value); }
        }

        /// <summary>
        /// Datum der letzten Projektbearbeitung
        /// </summary>
        public DateTime? LetzteBearbeitung
        {
            get { return _letzteBearbeitung; }
            set { SetField(ref _letzteBearbeitung, value); }
        }
        /// <summary>
        /// Action auszuführen, wenn ein vorhandenes Projekt geladen werden soll
        /// </summary>
        public Action<string> OnLoadProject { get; set; }

        /// <summary>
        /// Action auszuführen, wenn ein neues Projekt angelegt werden soll
        /// </summary>
        public Action OnNewProject { get; set; }

        /// <summary>
        /// Vorschau ansehen
        /// </summary>
        public Action<DataExchange.ProjectManagementBaseData> OnPrintPreviewProject { get; set; }

        /// <summary>
        /// Action auszuführen, wenn das Projekt unter einem anderen Pfad gespeichert werden soll
        /// </summary>
        public Action<DataExchange.ProjectManagementBaseData> OnSaveAsProject { get; set; }

        /// <summary>
        /// Action auszuführen, wenn das Projekt gespeichert werden soll
        /// </summary>
        public Action<DataExchange.ProjectManagementBaseData> OnSaveProject { get; set; }

        /// <summary>
        /// Projektbearbeiter
        /// </summary>
        public string ProjectBearbeiter
        {
            get { return _projectBearbeiter; }
            set { SetField(ref _projectBearbeiter, value); }
        }

        /// <summary>
        /// Projektbeschreibung
        /// </summary>
        public string ProjectBeschreibung
        {
            get { return _projectBeschreibung; }
            set { SetField(ref _projectBeschreibung, value); }
        }

        /// <summary>
        /// Projektbezeichnung
        /// </summary>
        public string ProjectBezeichnung
        {
            get { return _projectBezeichnung; }
            set { SetField(ref _projectBezeichnung, value); }
        }

        /// <summary>
        /// Aufruf des Dialogs zum Laden eines Projekts
        /// </summary>
        public void LoadProject()
        {
            var openFileDialog = new Microsoft.Win32.OpenFileDialog();
            openFileDialog.Multiselect = false;
            // Only the extension is passed to the constructor and is used as is; for
            // example "abc" is appended as ".abc".
            openFileDialog.DefaultExt = _fileExtension;
            openFileDialog.Filter = _filesFilter;  
            openFileDialog.RestoreDirectory = true;

            // ShowDialog returns a nullable bool; both false (cancelled) and null count as no
            // selection, so OnLoadProject runs only with a chosen file.
            if (openFileDialog.ShowDialog() != true)
            {
                return;
            }

            OnLoadProject?.Invoke(openFileDialog.FileName);
        }    

        /// <summary>
        /// Ausführen der ServiceAction für das anlegen eines neuen Projekts
        /// </summary>
        public void NewProject()
        {
            // Only with asking enabled are the fields cleared here; without it, the old name, path
            // and version stay set until OnNewProject replaces them.
            if (_haveToAskByNewProject)
            {
                // No is the default button, so Enter or a hasty click keeps the current data; only
                // an explicit Yes goes on to clear it.
                if (MessageBox.Show(Telvibex.Common.Language.Properties.Resources.Nicht_gespeicherte_Daten_gehen_verloren___, Telvibex.Common.Language.Properties.Resources.Neues_Projekt_erstellen, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.No)
                {
                    return;
                }
                // Clearing comes after the confirmation and before OnNewProject, so the handler
                // starts from empty fields and a later Save opens the dialog because the path is
                // null.
                ResetBaseData();
            }

            OnNewProject?.Invoke();
        }

        /// <summary>
        /// Ausführen der ServiceAction um das Projekt unter einem anderen Pfad zu speichern
        /// </summary>
        public void SaveAsProject()
        {
            // Wenn das Projekt unter einem anderen Namen gespeichert werden soll,
            // muss in jedem Fall ein Dialog zur Auswahl des Pfads geöffnet werden
            var filePath = SaveWithDialog(Telvibex.Common.Language.Properties.Resources.Projekt_speichern_unter);
            if (string.IsNullOrEmpty(filePath))
            {
                // Dialog wurde abgebrochen
                return;
            }

            // The path and time are stored before the handler runs, so they stay set even if the
            // handler fails; a later Save then writes to this new path without asking.
            CurrentProjectFilePath = filePath;
            LetzteBearbeitung = DateTime.Now;

            // The payload is built from the current property values; Save, Save As and print
            // preview send the same six fields, so a new field must be added in all three places.
            OnSaveAsProject?.Invoke(new DataExchange.ProjectManagementBaseData()
            {
                Bearbeiter = ProjectBearbeiter,
                Beschreibung = ProjectBeschreibung,
                Name = ProjectBezeichnung,
                FilePath = filePath,
                LetzteBearbeitung = LetzteBearbeitung,
                DataVersion = this.DataVersion
            });
        }

        /// <summary>
        /// Ausführen der ServiceAction um das Projekt zu speichern
        /// </summary>
        public void SaveProject()
        {
            // Wenn noch kein Pfad zur Bestimmung gesetzt wurde, muss ein Dialog zur Auswahl geöffnet werden
            // Falls der Dateiname noch nicht gesetzt ist, wird der Dialog geöffnet
            if (string.IsNullOrEmpty(CurrentProjectFilePath))
            {
                string filePath = SaveWithDialog(Telvibex.Common.Language.Properties.Resources.Projekt_speichern);
                if (string.IsNullOrEmpty(filePath))
                {
                    // Dialog wurde abgebrochen
                    return;
                }

                CurrentProjectFilePath = filePath;
            }
            // The timestamp is set on every save, including when the path was already known, so
            // the payload always carries the time of this save.
            LetzteBearbeitung = DateTime.Now;

            OnSaveProject?.Invoke(new DataExchange.ProjectManagementBaseData()
            {
                Bearbeiter = ProjectBearbeiter,
                Beschreibung = ProjectBeschreibung,
                Name = ProjectBezeichnung,
                FilePath = CurrentProjectFilePath,
                LetzteBearbeitung = LetzteBearbeitung,
                DataVersion = this.DataVersion
            });
        }

        /// <summary>
        /// CmdLoadProject wurde im View ausgeführt
        /// </summary>
        /// <param name="obj"></param>
        private void CmdLoadProject_Execute(object obj)
        {
            LoadProject();
        }

        /// <summary>
        /// CmdNewProject wurde im View ausgeführt
        /// </summary>
        /// <param name="obj"></param>
        private void CmdNewProject_Execute(object obj)
        {
            NewProject();
        }

        /// <summary>
        /// Prüft, ob der CmdPrintPreview gerade ausgeführt werden kann
        /// </summary>
        /// <param name="obj">Übergabeparameter (wird nicht verwendet)</param>
        /// <returns>true, wenn der Befehl ausgeführt werden kann; andernfalls false</returns>
        private bool CmdPrintPreview_CanExecute(object obj)
        {
            // Print preview is always available, even with no name or path; the handler then gets
            // null fields.
            return true;
        }

        /// <summary>
        /// CmdPrintPreview wurde im View ausgeführt
        /// </summary>
        /// <param name="obj"></param>
        private void CmdPrintPreview_Execute(object obj)
        {
            // FilePath may be null here if the project was never saved.
            OnPrintPreviewProject?.Invoke(new DataExchange.ProjectManagementBaseData()
            {
                Bearbeiter = ProjectBearbeiter,
                Beschreibung = ProjectBeschreibung,
                Name = ProjectBezeichnung,
                FilePath = CurrentProjectFilePath,
                LetzteBearbeitung = LetzteBearbeitung,
                DataVersion = this.DataVersion
            });
        }

        /// <summary>
        /// Prüft, ob der CmdSaveAsProject gerade ausgeführt werden kann
        /// </summary>
        /// <param name="obj">Übergabeparameter (wird nicht verwendet)</param>
        /// <returns>true, wenn der Befehl ausgeführt werden kann; andernfalls false</returns>
        private bool CmdSaveAsProject_CanExecute(object obj)
        {
            // Saving needs a project name; while ProjectBezeichnung is null or empty, for example
            // after ResetBaseData, both save commands are disabled.
            return !string.IsNullOrEmpty(ProjectBezeichnung);
        }

        /// <summary>
        /// CmdSaveAsProject wurde im View ausgeführt
        /// </summary>
        /// <param name="obj"></param>
        private void CmdSaveAsProject_Execute(object obj)
        {
            SaveAsProject();
        }

        /// <summary>
        /// Prüft, ob der CmdSaveProject gerade ausgeführt werden kann
        /// </summary>
        /// <param name="obj">Übergabeparameter (wird nicht verwendet)</param>
        /// <returns>true, wenn der Befehl ausgeführt werden kann; andernfalls false</returns>
        private bool CmdSaveProject_CanExecute(object obj)
        {
            // Same rule as Save As, so both save commands are enabled or disabled together.
            return !string.IsNullOrEmpty(ProjectBezeichnung);
        }

        /// <summary>
        /// CmdSaveProject wurde im View ausgeführt
        /// </summary>
        /// <param name="obj"></param>
        private void CmdSaveProject_Execute(object obj)
        {
            SaveProject();
        }
        /// <summary>
        /// Resets every field that goes into the payload, so a new project inherits neither name,
        /// path nor data version.
        /// </summary>
        private void ResetBaseData()
        {
            ProjectBearbeiter = null;
            ProjectBeschreibung = null;
            ProjectBezeichnung = null;
            CurrentProjectFilePath = null;
            LetzteBearbeitung = null;
            DataVersion = null;
        }
        private string SaveWithDialog(string title)
        {
            var saveFileDialog = new Microsoft.Win32.SaveFileDialog();
            saveFileDialog.Filter = _filesFilter;
            // The overwrite prompt is the only confirmation before an existing file is replaced;
            // the handlers get no separate signal for it.
            saveFileDialog.OverwritePrompt = true;
            saveFileDialog.RestoreDirectory = true;
            saveFileDialog.Title = title;

            if (saveFileDialog.ShowDialog() != true)
            {
                // Null signals cancellation; callers check with IsNullOrEmpty, so an empty name is
                // treated the same way.
                return null;
            }

            return saveFileDialog.FileName;
        }

    }
}
