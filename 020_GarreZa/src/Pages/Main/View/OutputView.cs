#region Using Directives

using Calsavex.Wpf.View;
using GarreZa.Pages.Main.ViewModel;
using System;
using System.Collections.Generic;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Navigation;
using System.Windows.Shapes;

#endregion Using Directives

namespace GarreZa.Pages.Main.View
{
    /// <summary>
    /// Interaction logic for OutputView
    /// </summary>
    public partial class OutputView : UserControlBase
    {
        /// <summary>
        /// Info and None share a colour; every enum value must have a key in TextColors or GetColor
        /// throws.
        /// </summary>
        private static SolidColorBrush ColorNone = new (Colors.WhiteSmoke);
        private static SolidColorBrush ColorInfo = new (Colors.WhiteSmoke);
        private static SolidColorBrush ColorWarning = new (Colors.Orange);
        private static SolidColorBrush ColorError = new (Colors.LightSalmon);
        private static SolidColorBrush ColorFatalError = new (Colors.DarkRed);
        private static SolidColorBrush ColorDebug = new (Colors.YellowGreen);
        private static SolidColorBrush ColorLink = new (Colors.LightBlue);

        private static readonly Dictionary<OutputViewEntryType, SolidColorBrush> TextColors = new ()
        {
            { OutputViewEntryType.None, ColorNone },
            { OutputViewEntryType.Info, ColorInfo },
            { OutputViewEntryType.Warning, ColorWarning },
            { OutputViewEntryType.Error, ColorError },
            { OutputViewEntryType.FatalError, ColorFatalError },
            { OutputViewEntryType.Debug, ColorDebug },
            { OutputViewEntryType.Link, ColorLink },
        };

        /// <summary>
        /// Once the count goes over 1000 paragraphs, the oldest are dropped until 950 remain, so a
        /// trim runs once per 50 entries instead of on every add.
        /// </summary>
        private const int LimitOutPutEntries = 1000;
        private const int CleanupOffsetOutPutEntries = 950;

        private System.Windows.Forms.Timer _timerOutputScrollToEnd;

        /// <summary>
        /// Initializes a new instance of the <see cref="OutputView"/> class.
        /// </summary>
        public OutputView()
        {
            InitializeComponent();
            Initialize<OutputViewModel>();

            // This is a first shot, of disabling the margins. As we actually do not need to write a single document,
            // we could directly work a the Block. Then there would be... no need for a margin at all. Only issue here...
            // the required change within the loop... if we use blocks, and not paragraphs (or add blocks wit a margin of 0 anyway).
            RichTextBoxOutput.Document.Blocks.FirstBlock.Margin = new System.Windows.Thickness(0);

            // A WinForms timer is used so rapid entries cause one scroll 250 ms after the last one
            // instead of a scroll for each entry.
            _timerOutputScrollToEnd = new System.Windows.Forms.Timer();
            _timerOutputScrollToEnd.Interval = 250;
            _timerOutputScrollToEnd.Tick += TimerOutputScrollToEnd_Tick;
        }

        private void ButtonExportAllOutput_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Cursor = System.Windows.Input.Cursors.Wait;
            Telerik.Windows.Controls.RadSaveFileDialog saveFileDialog = new ()
            {
                Owner = this,
                InitialDirectory = Global.StudioPath,
                FileName = "GarreZa Output " + DateTime.Now.ToLongTimeString().Replace(":", "_") + ".txt",
                InitialSelectedLayout = Telerik.Windows.Controls.FileDialogs.LayoutType.Details,
            };

            saveFileDialog.ShowDialog();

            if (saveFileDialog.DialogResult == true)
            {
                var textRange = new TextRange(RichTextBoxOutput.Document.ContentStart, RichTextBoxOutput.Document.ContentEnd);
                var fileStream = new System.IO.FileStream(saveFileDialog.FileName, System.IO.FileMode.Create);
                // Only the plain text is saved; colours and links are lost. The timestamp in the
                // default name has ":" replaced because it is not allowed in file names.
                textRange.Save(fileStream, System.Windows.DataFormats.Text);
                fileStream.Close();
            }
            Cursor = null;
        }

        private void ButtonClearAllOutput_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Clear();
        }

        private void TimerOutputScrollToEnd_Tick(object? sender, EventArgs e)
        {
            // Stopping inside the tick makes the timer one-shot; each new entry arms it again.
            Dispatcher.Invoke(() =>
            {
                RichTextBoxOutput.ScrollToEnd();
                _timerOutputScrollToEnd.Stop();
            });
        }

        /// <summary>
        /// Adds the entry.
        /// </summary>
        /// <param name="entry">The entry.</param>
        public void AddEntry(OutputViewEntry entry)
        {
            // All document changes go through the dispatcher, which runs them one at a time on the
            // UI thread, so entries from worker threads are added one at a time and in order.
            Dispatcher.Invoke(() =>
            {
                var message = CreateMessage(entry);
                RichTextBoxOutput.Document.Blocks.Add(message);
            });
            PostProcessAfterInsertEntry();
        }

        /// <summary>
        /// Clears this instance.
        /// </summary>
        public void Clear()
        {
            Dispatcher.Invoke(() =>
            {
                RichTextBoxOutput.Document.Blocks.Clear();
            });
        }

        private Paragraph CreateMessage(OutputViewEntry entry)
        {
            SolidColorBrush textColor = GetColor(entry.OutputViewEntryType);

            var paragraph = new Paragraph();
            paragraph.Margin = new System.Windows.Thickness(0);
            // The timestamp is taken when the paragraph is built on the UI thread, not when the
            // entry was made.
            paragraph.Inlines.Add(new Run(DateTime.Now.ToString("HH:mm:ss.fff") + ": "));
            if (entry.OutputViewEntryType == OutputViewEntryType.Link)
            {
                var hyperlink = new Hyperlink();
                hyperlink.Foreground = textColor;
                hyperlink.IsEnabled = true;
                hyperlink.Inlines.Add(entry.Text);
                // The link text must be an absolute URI, since the Uri constructor throws on a
                // relative path, and the exception reaches the AddEntry caller.
                hyperlink.NavigateUri = new Uri(entry.Text);
                hyperlink.RequestNavigate += LinkRequestNavigate;
                paragraph.Inlines.Add(hyperlink);
                paragraph.Inlines.Add(Environment.NewLine);
            }
            else
            {
                paragraph.Inlines.Add(new Run(entry.Text)
                {
                    Foreground = textColor,
                });
            }
            return paragraph;
        }

        /// <summary>
        /// Handles the RequestNavigate event of the Hyperlink control.
        ///
        /// Opens the linked file or folder in the Windows Explorer.
        ///
        /// source: https://docs.microsoft.com/en-us/dotnet/api/system.windows.documents.hyperlink.navigateuri?view=net-8.0
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RequestNavigateEventArgs"/> instance containing the event data.</param>
        private void LinkRequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            if (!string.IsNullOrEmpty(e.Uri.LocalPath))
            {
                var focusPath = string.Empty;

                // For an existing file, Explorer opens its folder with the file selected.
                if (System.IO.File.Exists(e.Uri.LocalPath))
                {
                    focusPath = "/select, \"" + e.Uri.LocalPath + "\"";
                }

                if (string.IsNullOrEmpty(focusPath))
                {
                    if (System.IO.Directory.Exists(e.Uri.LocalPath))
                    {
                        System.Diagnostics.Process.Start("explorer.exe", e.Uri.LocalPath);
                    }
                    else
                    {
                        // When the path is neither an existing file nor an existing directory, its
                        // parent folder is opened.
                        System.Diagnostics.Process.Start("explorer.exe", System.IO.Path.GetDirectoryName(e.Uri.LocalPath));
                    }
                }
                else
                {
                    System.Diagnostics.Process.Start("explorer.exe", focusPath);
                }
            }
        }

        private void PostProcessAfterInsertEntry()
        {
            CleanupEntries();
            Dispatcher.Invoke(() =>
            {
                // Stop then Start restarts the 250 ms interval, which delays the scroll while
                // entries keep arriving.
                _timerOutputScrollToEnd.Stop();
                _timerOutputScrollToEnd.Start();
            });
        }

        private void CleanupEntries()
        {
            // The count is read and the blocks are removed in one dispatcher call, so no other
            // entry comes in between.
            Dispatcher.Invoke(() =>
            {
                if (RichTextBoxOutput.Document.Blocks.Count > LimitOutPutEntries)
                {
                    while (RichTextBoxOutput.Document.Blocks.Count > CleanupOffsetOutPutEntries)
                    {
                        RichTextBoxOutput.Document.Blocks.Remove(RichTextBoxOutput.Document.Blocks.FirstBlock);
                    }
                }
            });
        }

        private SolidColorBrush GetColor(OutputViewEntryType outputViewEntryType)
        {
            return TextColors[outputViewEntryType];
        }
    }
}
