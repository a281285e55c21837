// Stand-in for Microsoft.WindowsAPICodePack.Dialogs (not served on NuGet): CommonOpenFileDialog
// handed on to .NET's Microsoft.Win32.OpenFolderDialog (IsFolderPicker) or OpenFileDialog.
using System;
using System.IO;
using Microsoft.Win32;

namespace Microsoft.WindowsAPICodePack.Dialogs
{
    public enum CommonFileDialogResult
    {
        Ok,
        Cancel
    }

    public class CommonOpenFileDialog : IDisposable
    {
        public bool IsFolderPicker { get; set; }

        public string Title { get; set; }

        /// <summary>
        /// Where the dialog starts when InitialDirectory is not an existing folder.
        /// </summary>
        public string DefaultDirectory { get; set; }

        public string InitialDirectory { get; set; }

        /// <summary>
        /// The chosen folder (IsFolderPicker) or file after Ok.
        /// </summary>
        public string FileName { get; private set; }

        public CommonFileDialogResult ShowDialog()
        {
            var startDirectory = Directory.Exists(InitialDirectory) ? InitialDirectory : DefaultDirectory;
            CommonItemDialog dialog = IsFolderPicker ? new OpenFolderDialog() : new OpenFileDialog();
            dialog.Title = Title;
            dialog.InitialDirectory = startDirectory;

            if (dialog.ShowDialog() != true)
            {
                return CommonFileDialogResult.Cancel;
            }

            FileName = dialog is OpenFolderDialog folderDialog ? folderDialog.FolderName : ((OpenFileDialog)dialog).FileName;
            return CommonFileDialogResult.Ok;
        }

        /// <summary>
        /// Holds no native dialog between calls, so there is nothing to release.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
