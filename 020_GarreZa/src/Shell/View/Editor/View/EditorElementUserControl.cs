using Calsavex.Wpf.View;

namespace GarreZa.Shell.View.Editor.View;

/// <summary>
/// Content of an editor document (and of a container window): it is told to reload, save and close,
/// answers editor commands and reports unsaved changes.
/// </summary>
public class EditorElementUserControl : UserControlBase
{
    /// <summary>
    /// The document that shows this content; set by the document.
    /// </summary>
    public IEditorDocument? ParentDocument { get; set; }

    public bool HasUnsavedChanges { get; protected set; }

    public virtual Task ReloadAsync() => Task.CompletedTask;

    public virtual Task OnSaveAsync() => Task.CompletedTask;

    public virtual Task OnClosedAsync() => Task.CompletedTask;

    public virtual Task<IEditorCommandResponse> OnSendCommand(IEditorCommand command) =>
        Task.FromResult(EditorCommandResponse.Empty());
}
