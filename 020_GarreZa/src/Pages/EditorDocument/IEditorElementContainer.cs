/*
 * Container that places editor elements, either at a given position or without one. It can remove
 * every element, list the elements of a type and check whether a type id is registered.
 */
using System.Collections.Generic;

namespace GarreZa.Pages.EditorDocument
{
    interface IEditorElementContainer
    {
        void SetElement(IEditorElement editorElement);

        void SetElement(IEditorElement editorElement, EditorElementPosition position);

        void RemoveAllElement();

        List<IEditorElement> GetElementsByType(EditorElementTypeId typeId);

        bool IsTypeRegistered(EditorElementTypeId typeId);
    }

    /// <summary>
    /// Center is the first member, so it is the value a default EditorElementPosition holds.
    /// </summary>
    enum EditorElementPosition
    {
        Center,
        Top,
        Bottom,
        Left,
        Right
    }
}
