/*
 * Edits the current project's notes as rich text in a Telerik RadRichTextBox and stores them as an
 * RTF string in CurrentProjectSettings.Notes. At construction, if a project is open, InitView
 * imports the stored RTF (or starts an empty document) and subscribes to content changes. From
 * then on, every change exports the whole document back to RTF and overwrites Notes, so the
 * settings follow the editor without an explicit save. Import and export errors are logged, not
 * thrown.
 */
using Calsavex.AppFactory;
using Calsavex.Logging;
using Telerik.Windows.Controls;
using Telerik.Windows.Documents.FormatProviders.Rtf;
using Bridelor.Core;
using System;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows;
using GarreZa.Project.Service;
using GarreZa.Pages.ProjectNotes.ViewModel;
using System.Windows.Controls.Primitives;

namespace GarreZa.Pages.ProjectNotes.View
{
    /// <summary>
    /// Interaction logic for ProjectNotesView.xaml
    /// </summary>
    public partial class ProjectNotesView : Calsavex.Wpf.View.UserControlBase
    {
        readonly ILog _log = Log.Create<ProjectNotesView>();

        private readonly ICurrentProjectService _projectService;

        public ProjectNotesView()
        {
            InitializeComponent();
            base.Initialize<ProjectNotesViewModel>();

            _projectService = AppServices.GetService<ICurrentProjectService>();

            // With no open project, the editor keeps its XAML default document and no change
            // handler is attached, so nothing is saved.
            if (_projectService.CurrentProjectSettings != null)
            {
                InitView(_projectService.CurrentProjectSettings);
            }
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            Global.MainWindow.Cursor = null;
        }

        private void InitView(BridelorCreatorProjectSettings settings)
        {
            try
            {
                if (!String.IsNullOrEmpty(settings.Notes))
                {
                    var provider = new RtfFormatProvider();
                    var document = provider.Import(settings.Notes);
                    this.RadRichTextBoxMain.Document = document;
                }
                else
                {
                    var document = new Telerik.Windows.Documents.Model.RadDocument();
                    this.RadRichTextBoxMain.Document = document;
                }
            }
            catch (Exception ex)
            {
                this._log.Error("Error occured in InitView", ex);
            }

            // The handler is subscribed after the try block, so changes are still saved if
            // importing the stored notes failed. Because it is attached only after the document is
            // assigned, loading the notes does not trigger a save.
            this.RadRichTextBoxMain.DocumentContentChanged += RadRichTextBoxMain_DocumentContentChanged;
        }

        private void RadRichTextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Ctrl+X with only Control held is swallowed before the editor sees it, which blocks
            // cutting by keyboard. Other combinations, such as Ctrl+Shift+X, pass through.
            if (e.Key == Key.X && Keyboard.Modifiers == ModifierKeys.Control)
            {
                e.Handled = true;
            }
        }

        private void RadRichTextBoxMain_DocumentContentChanged(object sender, EventArgs e)
        {
            this.SaveNotes();
        }

        private void SaveNotes()
        {
            try
            {
                if (_projectService.CurrentProjectSettings != null)
                {
                    var provider = new RtfFormatProvider();
                    string rtfString = provider.Export(this.RadRichTextBoxMain.Document);
                    _projectService.CurrentProjectSettings.Notes = rtfString;
                }
            }
            catch (Exception ex)
            {
                this._log.Error("Error occured in SaveNotes", ex);
            }
        }
    }

}
