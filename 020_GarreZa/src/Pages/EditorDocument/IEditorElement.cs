/*
 * Contract for an element shown in the editor: it has an id and a type id, holds view content that
 * can be replaced, tracks an active flag and handles closing.
 */
using Calsavex.Wpf.View;

namespace GarreZa.Pages.EditorDocument
{
    interface IEditorElement
    {
        EditorElementId Id { get; }

        EditorElementTypeId TypeId { get; }

        UserControlBase Content { get; }

        bool IsActive { get; set; }

        void OnClose();

        void ChangeContent(UserControlBase content);
    }
}
