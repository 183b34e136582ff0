/*
 * Shows note text in a Telerik rich text box, importing it from RTF when constructed and exporting
 * RTF back on request. If the import throws, the raw input is kept and GetContent returns it
 * unchanged, and the box is made read-only so that no edits are made that could not be saved.
 */
using System;
using Calsavex.Logging;
using Calsavex.Wpf.View;
using Bridelor.Project.Model.Service;
using Telerik.Windows.Documents.FormatProviders.Rtf;
using Telerik.Windows.Documents.Model;

namespace GarreZa.Features.Notes.View;

public partial class NotesRichTextFormatView : UserControlBase, INoteView
{
    private readonly INotesService _notesService;

    private readonly ILog _log = Log.Create<NotesRichTextFormatView>();

    /// <summary>
    /// Set only after a failed import; when set, it takes precedence over the document in
    /// GetContent.
    /// </summary>
    private string _unimportedContent;

    public NotesRichTextFormatView(string content)
    {
        InitializeComponent();
        _notesService = ServiceAdapter.GetSharedService<INotesService>();

        InitView(content);
    }

    private async void InitView(string content)
    {
        try
        {
            var documentToLoad = new RadDocument();
            // Null or empty content gives a blank document without calling the RTF importer.
            if (!string.IsNullOrEmpty(content))
            {
                var provider = new RtfFormatProvider();
                documentToLoad = provider.Import(content);
            }

            RadRichTextBoxMain.Document = documentToLoad;
        }
        catch (Exception ex)
        {
            _log.Error("Error occured in InitView", ex);
            _unimportedContent = content;
            RadRichTextBoxMain.IsReadOnly = true;
        }
    }

    public string GetContent()
    {
        if (_unimportedContent != null)
        {
            return _unimportedContent;
        }

        var provider = new RtfFormatProvider();
        return provider.Export(RadRichTextBoxMain.Document);
    }
}
