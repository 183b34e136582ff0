using System.Collections.Generic;
using System.Threading.Tasks;
using Calsavex.Shared.Types.Maybe;

namespace GarreZa.Shell.View.Editor
{
    /// <summary>
    /// Container to hold elements in a editor.
    /// </summary>
    internal interface IEditorElementContainer
    {
        /// <summary>
        /// Empty when no document is active.
        /// </summary>
        Maybe<IEditorDocument> GetActiveDocument();

        /// <summary>
        /// Add an element.
        /// </summary>
        void SetElement(IEditorElement editorElement);

        /// <summary>
        /// Add an element in a predefined position.
        /// </summary>
        void SetElement(IEditorElement editorElement, EditorElementPosition position);

        /// <summary>
        /// Replaces the already placed element that shares the given element's id.
        /// </summary>
        void UpdateElement(IEditorElement editorElement);

        /// <summary>
        /// Remove convenient element.
        /// </summary>
        Task RemoveElement(IEditorElement editorElement);

        /// <summary>
        /// Remove convenient element.
        /// </summary>
        Task RemoveAllElement();

        /// <summary>
        /// Removes every element of any of the given types.
        /// </summary>
        Task RemoveElementsByType(params EditorElementTypeId[] typeIds);
        List<IEditorElement> GetElementsByType(EditorElementTypeId typeId);
        List<IEditorElement> GetAllElements();
        /// <summary>
        /// Tells whether any element of this type is held.
        /// </summary>
        bool IsTypeRegistered(EditorElementTypeId typeId);
        /// <summary>
        /// The Trigger methods forward the command to the active document and do nothing when there
        /// is none.
        /// </summary>
        Task TriggerSaveOnActiveDocument();
        Task TriggerSaveUndoActiveDocument();
        Task TriggerSaveRedoActiveDocument();
        Task TriggerDeleteInActiveDocument();
        /// <summary>
        /// Saves every document, not only the active one.
        /// </summary>
        Task TriggerSaveOnAllDocument();
    }
}
