/*
 * View model for the output panel that mirrors an IOutputService. It renders each output entry as
 * a timestamped, coloured paragraph in a FlowDocument supplied by the view, and keeps an
 * observable list of errors. InitializeAsync adopts the document, replays the service's current
 * outputs and errors, and then subscribes to the service's append, clear and remove streams.
 * Dispose releases those subscriptions. The document is capped at 1000 paragraphs, dropping the
 * oldest first. Link entries become hyperlinks that open Windows Explorer on the file, the
 * directory or the parent directory.
 */
using Calsavex.Shared.Types.Nothing;
using Calsavex.Wpf.ViewModel;
using GarreZa.Features.Output.Model;
using GarreZa.Features.Output.Service;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Navigation;

namespace GarreZa.Features.Output.ViewModel
{
    /// <summary>
    /// Read-only projection of an OutputError for the Errors collection. Instances are created only
    /// through FromError, and Id is the key that ErrorRemoved matches on.
    /// </summary>
    internal class OuputErrorViewModel
    {
        private readonly Guid _pageId;

        private OuputErrorViewModel(OutputErrorId id, ErrorSeverity severity, string message, Guid pageId)
        {
            Id = id;
            Severity = severity;
            Message = message;
            _pageId = pageId;
        }

        public OutputErrorId Id { get; }
        public ErrorSeverity Severity { get; }
        public string Message { get; }

        public static OuputErrorViewModel FromError(OutputError error)
        {
            return new OuputErrorViewModel(error.Id, error.Severity, error.Message, error.PageId);
        }

        public void OpenTargetedPage()
        {

        }
    }

    internal class OutputViewModel : ViewModelInitDataBase<FlowDocument>
    {
        private readonly IOutputService _outputService;
        /// <summary>
        /// Upper bound on paragraphs in the document. AddMessageToDocument trims the document to
        /// below this bound before each insert.
        /// </summary>
        private const int _maxMessages = 1000;
        private static readonly SolidColorBrush s_colorNone = new (Colors.WhiteSmoke);
        private static readonly SolidColorBrush s_colorInfo = new (Colors.WhiteSmoke);
        private static readonly SolidColorBrush s_colorWarning = new (Colors.Orange);
        private static readonly SolidColorBrush s_colorError = new (Colors.LightSalmon);
        private static readonly SolidColorBrush s_colorFatalError = new (Colors.DarkRed);
        private static readonly SolidColorBrush s_colorDebug = new (Colors.YellowGreen);
        private static readonly SolidColorBrush s_colorLink = new(Colors.LightBlue);
        /// <summary>
        /// Maps each entry type to its text brush. GetColor indexes this table directly.
        /// </summary>
        private static readonly Dictionary<OutputViewEntryType, SolidColorBrush> TextColors = new()
        {
            {OutputViewEntryType.None, s_colorNone},
            {OutputViewEntryType.Info, s_colorInfo},
            {OutputViewEntryType.Warning, s_colorWarning},
            {OutputViewEntryType.Error, s_colorError},
            {OutputViewEntryType.FatalError, s_colorFatalError},
            {OutputViewEntryType.Debug, s_colorDebug},
            {OutputViewEntryType.Link, s_colorLink}
        };

        private FlowDocument _document = default!;
        /// <summary>
        /// Holds the subscriptions made in InitializeAsync. It starts empty, so calling Dispose
        /// before initialization does nothing.
        /// </summary>
        private IEnumerable<IDisposable> _toDispose = Enumerable.Empty<IDisposable>();
        public event ParagraphAdded? OnParagraphAdded;
        public ObservableCollection<OuputErrorViewModel> Errors { get; } = new ();
        public OutputViewModel(IOutputService outputService) : base()
        {
            _outputService = outputService;
        }

        public FlowDocument Document
        {
            get => _document;
            private set
            {
                // Assigning the same document instance again raises no notification.
                if (Equals(_document, value)) return;
                _document = value;

                OnPropertyChanged(nameof(Document));
            }
        }

        private void AddMessageToDocument(OutputViewEntry entry)
        {
            // Removes the oldest blocks until there is room for one more. For example, at 1000
            // blocks one block is removed, leaving 999, and the new paragraph brings the count
            // back to 1000.
            while (Document.Blocks.Count >= _maxMessages)
            {
                Document.Blocks.Remove(Document.Blocks.FirstBlock);
            }

            var paragraph = CreateMessage(entry);
            Document.Blocks.Add(paragraph);
            // Raised after the paragraph is in the document, so the view's ScrollToEnd includes
            // it.
            OnParagraphAdded?.Invoke(paragraph);
        }

        public override void Initialize()
        {
        }

        public override void Dispose()
        {
            foreach (var disposable in _toDispose)
            {
                disposable.Dispose();
            }
        }

        public override Task InitializeAsync()
        {
            // InitData is the FlowDocument passed in by the view. It is cleared before the replay,
            // so anything already in it is dropped.
            Document = InitData;

            Document.Blocks.Clear();
            foreach (var entry in _outputService.GetOutputs())
            {
                AddMessageToDocument(entry);
            }
            // Cleared before the replay so the list holds exactly the service's current errors.
            Errors.Clear();  
            foreach (var error in _outputService.GetErrors())
            {
                Errors.Add(OuputErrorViewModel.FromError(error));
            }

            // The subscriptions are made after the replay. Each one routes a service stream to the
            // matching change on the document or on Errors.
            _toDispose = new[]
            {
                _outputService.MessageAppended.Subscribe((OutputViewEntry entry) =>
               {
                    AddMessageToDocument(entry);
               }),
               _outputService.OutputCleared.Subscribe((Nothing _) =>
               {
                   // Clears only the paragraphs; Errors is emptied separately through
                   // ErrorsCleared.
                   Document.Blocks.Clear();
               }),
               _outputService.ErrorAppended.Subscribe((OutputError error) =>
               {
                   Errors.Add(OuputErrorViewModel.FromError(error));
               }),
               _outputService.ErrorRemoved.Subscribe((OutputError error) =>
               {
                   // Matches by Id. An id that is not in the list is ignored.
                   var entry = Errors.FirstOrDefault(entry => entry.Id == error.Id);
                   if (entry != null)
                   {
                       Errors.Remove(entry);
                   }
               }),
               _outputService.ErrorsCleared.Subscribe((Nothing _) =>
               {
                   Errors.Clear();
               })
            };

            return Task.CompletedTask;
        }

        public void ClearOutput()
        {
            // The document is not touched here. It is emptied only by the OutputCleared
            // subscription.
            _outputService.ClearOutput();
        }

        private Paragraph CreateMessage(OutputViewEntry entry)
        {
            var color = GetColor(entry.OutputViewEntryType);
            Paragraph paragraph = new Paragraph { Margin = new Thickness(0) };
            // The timestamp is the time the paragraph is created, not the time of the entry, so
            // all entries replayed in InitializeAsync share the replay time. Example prefix:
            // "14:05:09.123: ".
            paragraph.Inlines.Add(new Run(DateTime.Now.ToString("HH:mm:ss.fff") + @": "));
            
            if (entry.OutputViewEntryType == OutputViewEntryType.Link)
            {
                // Link text must be an absolute URI, because new Uri throws UriFormatException for
                // relative or malformed text.
                var hyperlink = new Hyperlink { Foreground = color, IsEnabled= true, NavigateUri = new Uri(entry.Text) };
                hyperlink.Inlines.Add(entry.Text);
                // Navigation is handled here instead of by the default hyperlink behaviour.
                hyperlink.RequestNavigate += LinkRequestNavigate;
                paragraph.Inlines.Add(hyperlink);
                paragraph.Inlines.Add(Environment.NewLine);
            }
            else
            {
                paragraph.Inlines.Add(new Run(entry.Text) { Foreground = color });
            }

            return paragraph;
        }

        private void LinkRequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            if (!string.IsNullOrEmpty(e.Uri.LocalPath))
            {
                // If the path is an existing file, Explorer selects it. If it is an existing
                // directory, Explorer opens it. Otherwise Explorer opens the path's parent
                // directory.
                if (File.Exists(e.Uri.LocalPath))
                {
                    //Select the file
                    var args = @"/select, """ + e.Uri.LocalPath + @"""";
                    // The /select, switch opens the containing folder with the file highlighted.
                    // The path is quoted so spaces survive.
                    System.Diagnostics.Process.Start("explorer.exe", args);
                }
                else if (Directory.Exists(e.Uri.LocalPath))
                {
                    //Select the directory
                    System.Diagnostics.Process.Start(@"explorer.exe",e.Uri.LocalPath);
                }
                else
                {
                    //Select the directory of the file
                    System.Diagnostics.Process.Start(@"explorer.exe", Path.GetDirectoryName(e.Uri.LocalPath)!);
                }
            }
            
        }

        /// <summary>
        /// An entry type missing from TextColors throws KeyNotFoundException.
        /// </summary>
        private static SolidColorBrush GetColor(OutputViewEntryType outputViewEntryType) => TextColors[outputViewEntryType];
    }
}
