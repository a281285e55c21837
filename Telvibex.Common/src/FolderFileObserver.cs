using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Telvibex.Common
{
    /// <summary>
    /// Observes file system and reports back 
    /// </summary>
    public class FolderFileObserver : IDisposable
    {
        /// <summary>
        /// The file system watcher
        /// </summary>
        private FileSystemWatcher _fileSystemWatcher;

        /// <summary>
        /// The file extension
        /// </summary>
        private readonly string _fileExtension;

        /// <summary>
        /// Callback for the event onFolderContentchanged.
        /// </summary>
        public Action<List<string>> OnFolderContentChanged
        {
            get;
            set;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FolderFileObserver"/> class.
        /// </summary>
        /// <param name="fileExtension">The file extension.</param>
        public FolderFileObserver(string fileExtension)
        {
            this._fileExtension = fileExtension;
        }

        /// <summary>
        /// Sets the folder.
        /// </summary>
        /// <param name="folder">The folder.</param>
        public void SetFolder(string folder)
        {
            this.RestartObserving(folder);
        }

        /// <summary>
        /// Called when [created or deleted or renamed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="FileSystemEventArgs"/> instance containing the event data.</param>
        private void OnCreatedOrDeletedOrRenamed(object sender, FileSystemEventArgs e)
        {
            FileSystemWatcher watcher = this._fileSystemWatcher;
            if (watcher == null || !ReferenceEquals(watcher, sender))
            {
                return;
            }

            string[] files = Directory.GetFiles(watcher.Path, "*." + _fileExtension, SearchOption.TopDirectoryOnly);
            this.OnFolderContentChanged?.Invoke(files.ToList());
        }

        /// <summary>
        /// Restarts the observing.
        /// </summary>
        /// <param name="folder">The folder.</param>
        private void RestartObserving(string folder)
        {
            this.DisposeIt();
            this._fileSystemWatcher = new FileSystemWatcher(folder);
            this._fileSystemWatcher.Created += this.OnCreatedOrDeletedOrRenamed;
            this._fileSystemWatcher.Deleted += this.OnCreatedOrDeletedOrRenamed;
            this._fileSystemWatcher.Renamed += this.OnCreatedOrDeletedOrRenamed;
            this._fileSystemWatcher.Filter = "*." + this._fileExtension;
            this._fileSystemWatcher.IncludeSubdirectories = false;
            this._fileSystemWatcher.EnableRaisingEvents = true;
        }

        /// <summary>
        /// Disposes it.
        /// </summary>
        public void DisposeIt()
        {
            if (this._fileSystemWatcher != null)
            {
                this._fileSystemWatcher.EnableRaisingEvents = false;
                this._fileSystemWatcher.Created -= this.OnCreatedOrDeletedOrRenamed;
                this._fileSystemWatcher.Deleted -= this.OnCreatedOrDeletedOrRenamed;
                this._fileSystemWatcher.Renamed -= this.OnCreatedOrDeletedOrRenamed;
                this._fileSystemWatcher.Dispose();
                this._fileSystemWatcher = null;
            }
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or
        /// resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            this.DisposeIt();
        }
    }
}
