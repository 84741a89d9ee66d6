// Stand-in for the Windows API Code Pack's folder dialog, which no registry here serves.
// It holds only what MainWindow uses and hands the work on to Windows Forms' FolderBrowserDialog.
using System.Windows.Forms;

namespace Microsoft.WindowsAPICodePack.Dialogs {
    public enum CommonFileDialogResult {
        Ok,
        Cancel
    }

    public class CommonOpenFileDialog {
        public string Title { get; set; }
        public bool IsFolderPicker { get; set; }
        public string InitialDirectory { get; set; }
        public bool AddToMostRecentlyUsedList { get; set; }
        public bool AllowNonFileSystemItems { get; set; }
        public bool EnsureFileExists { get; set; }
        public bool EnsurePathExists { get; set; }
        public bool EnsureReadOnly { get; set; }
        public bool EnsureValidNames { get; set; }
        public bool Multiselect { get; set; }
        public bool ShowPlacesList { get; set; }
        public string FileName { get; private set; }

        public CommonFileDialogResult ShowDialog() {
            using (FolderBrowserDialog Dialog = new FolderBrowserDialog()) {
                Dialog.Description = Title;
                Dialog.SelectedPath = InitialDirectory;
                if (Dialog.ShowDialog() != DialogResult.OK)
                    return CommonFileDialogResult.Cancel;

                FileName = Dialog.SelectedPath;
                return CommonFileDialogResult.Ok;
            }
        }
    }
}
