// Stand-in for Telerik's WPF file dialogs (not served): they hand on to the WPF (Win32) dialogs.
using System.IO;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls.FileDialogs;

namespace Telerik.Windows.Controls.FileDialogs
{
    public enum LayoutType { Tiles, SmallIcons, List, Details, MediumIcons, LargeIcons, ExtraLargeIcons }
}

namespace Telerik.Windows.Controls
{
    public abstract class RadFileDialogBase
    {
        public ContentControl Owner { get; set; }
        public string Header { get; set; }
        public string InitialDirectory { get; set; }
        public string FileName { get; set; }
        /// <summary>
        /// InitialSelectedLayout reaches none of the Win32 dialogs, so the library's choice of
        /// opening view is lost.
        /// </summary>
        public LayoutType InitialSelectedLayout { get; set; }
        public bool? DialogResult { get; private set; }

        protected abstract Microsoft.Win32.CommonDialog CreateDialog();

        protected abstract string ReadFileName(Microsoft.Win32.CommonDialog dialog);

        public bool? ShowDialog()
        {
            var dialog = CreateDialog();
            var owner = Owner as Window ?? (Owner is null ? null : Window.GetWindow(Owner));
            DialogResult = owner is null ? dialog.ShowDialog() : dialog.ShowDialog(owner);
            if (DialogResult == true)
            {
                FileName = ReadFileName(dialog);
            }

            return DialogResult;
        }
    }

    public abstract class RadFileDialog : RadFileDialogBase
    {
        public string Filter { get; set; }
        public string DefaultExt { get; set; }
        public int FilterIndex { get; set; } = 1;

        protected void Fill(Microsoft.Win32.FileDialog dialog)
        {
            dialog.Title = Header;
            dialog.InitialDirectory = InitialDirectory;
            dialog.FileName = FileName;
            dialog.Filter = Filter;
            dialog.DefaultExt = DefaultExt;
            dialog.FilterIndex = FilterIndex;
        }

        protected override string ReadFileName(Microsoft.Win32.CommonDialog dialog) => ((Microsoft.Win32.FileDialog)dialog).FileName;
    }

    public class RadSaveFileDialog : RadFileDialog
    {
        protected override Microsoft.Win32.CommonDialog CreateDialog()
        {
            var dialog = new Microsoft.Win32.SaveFileDialog();
            Fill(dialog);
            return dialog;
        }

        public Stream OpenFile() => File.Create(FileName);
    }

    public class RadOpenFileDialog : RadFileDialog
    {
        public bool Multiselect { get; set; }

        public string[] FileNames { get; private set; } = [];

        protected override Microsoft.Win32.CommonDialog CreateDialog()
        {
            var dialog = new Microsoft.Win32.OpenFileDialog { Multiselect = Multiselect };
            Fill(dialog);
            return dialog;
        }

        protected override string ReadFileName(Microsoft.Win32.CommonDialog dialog)
        {
            FileNames = ((Microsoft.Win32.OpenFileDialog)dialog).FileNames;
            return base.ReadFileName(dialog);
        }
    }

    public class RadOpenFolderDialog : RadFileDialogBase
    {
        protected override Microsoft.Win32.CommonDialog CreateDialog() => new Microsoft.Win32.OpenFolderDialog
        {
            Title = Header,
            InitialDirectory = InitialDirectory,
        };

        protected override string ReadFileName(Microsoft.Win32.CommonDialog dialog) => ((Microsoft.Win32.OpenFolderDialog)dialog).FolderName;
    }
}
