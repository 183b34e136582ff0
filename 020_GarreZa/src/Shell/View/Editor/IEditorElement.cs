using System.Threading.Tasks;
using Calsavex.Shared.Types.Maybe;
using GarreZa.Shell.View.Editor.View;

namespace GarreZa.Shell.View.Editor
{
    /// <summary>
    /// Represent an editor.
    /// </summary>
    public interface IEditorElement
    {
        string ElementName { get; }
        EditorElementId ElementId { get; }
        EditorElementTypeId TypeId { get; }
        EditorElementUserControl EditorContent { get; }
        /// <summary>
        /// Settable so that the container can mark which element is the active one.
        /// </summary>
        bool IsActive { get; set; }
        /// <summary>
        /// Read during a save; it lets callers avoid starting a second save.
        /// </summary>
        bool IsSaving { get; }
        bool IsClosing { get; }

        Task OnCloseAsync();
        Task OnSaveAsync();
        /// <summary>
        /// The editor answers every command with a response, which may report an issue.
        /// </summary>
        Task<IEditorCommandResponse> OnSendCommand(IEditorCommand command);

        /// <summary>
        /// If the content is changed by the editor. For example, the sequence editor.
        /// </summary>
        void ChangeContent(EditorElementUserControl content);


        /// <summary>
        /// Changes the name shown for the element.
        /// </summary>
        void Rename(string newName);


        /// <summary>
        /// Checked before closing to decide whether the user has to be asked.
        /// </summary>
        bool HasUnsavedChanges();
    }
}
