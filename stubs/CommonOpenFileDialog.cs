// Stand-in for the Windows API Code Pack's CommonOpenFileDialog, which NuGet does not serve here:
// only the members that this program calls, as a folder picker that hands on to the framework's
// System.Windows.Forms.FolderBrowserDialog.
using System.Windows.Forms;

namespace Microsoft.WindowsAPICodePack.Dialogs
{
    public enum CommonFileDialogResult
    {
        Ok,
        Cancel
    }

    public class CommonOpenFileDialog
    {
        public bool EnsurePathExists { get; set; }
        public bool EnsureFileExists { get; set; }
        public bool AllowNonFileSystemItems { get; set; }
        public bool IsFolderPicker { get; set; }
        public string Title { get; set; }
        public string FileName { get; private set; }

        public CommonFileDialogResult ShowDialog()
        {
            using (var dialog = new FolderBrowserDialog {Description = Title})
            {
                if (dialog.ShowDialog() != DialogResult.OK)
                    return CommonFileDialogResult.Cancel;

                FileName = dialog.SelectedPath;
                return CommonFileDialogResult.Ok;
            }
        }
    }
}
