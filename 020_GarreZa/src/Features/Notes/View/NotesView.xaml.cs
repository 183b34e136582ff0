/*
 * An editor element that loads a note by id through the shared notes service and, for RTF notes,
 * hosts a NotesRichTextFormatView as its content. On save it fetches the note again, replaces only
 * its Content with the view's RTF export, and writes it back; other note types show nothing, and
 * saving them only clears the unsaved flag.
 */
using System.Threading.Tasks;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Service;
using Bridelor.Project.Model.Types;
using GarreZa.Shell.View.Editor;
using GarreZa.Shell.View.Editor.View;

namespace GarreZa.Features.Notes.View;

public partial class NotesView : EditorElementUserControl
{
    private readonly INotesService _notesService;
    private readonly NotesId _id;
    private INoteView _noteView = null!;

    public NotesView(NotesId id)
    {
        InitializeComponent();
        _id = id;

        _notesService = ServiceAdapter.GetSharedService<INotesService>();

        InitView(_id);
    }


    private async void InitView(NotesId id)
    {
        var notes = await _notesService.Get(id);

        if (notes.NotesType.Equals(NotesContentType.Rtf))
        {
            _noteView = new NotesRichTextFormatView(notes.Content);
            UserControlSpecificNotes.Content = _noteView;
        }
    }

    public override async Task OnSaveAsync()
    {
        // The stored record is fetched again here, so every field except Content comes from the
        // service at save time.
        var notesDto = await _notesService.Get(_id);

        if (notesDto.NotesType.Equals(NotesContentType.Rtf))
        {
            _noteView = (NotesRichTextFormatView)UserControlSpecificNotes.Content;
            var content = _noteView.GetContent();
            var newNotes = notesDto with { Content = content };

            await _notesService.Update(newNotes);
        }

        HasUnsavedChanges = false;
    }

    public override async Task OnClosedAsync()
    {
        await Task.CompletedTask;
    }

    public override async Task ReloadAsync()
    {
        await Task.CompletedTask;
    }

    /// <summary>
    /// Commands are ignored; each one gets an empty response.
    /// </summary>
    public override Task<IEditorCommandResponse> OnSendCommand(IEditorCommand command)
    {
        return Task.FromResult<IEditorCommandResponse>(EditorCommandResponse.Empty());
    }
}
