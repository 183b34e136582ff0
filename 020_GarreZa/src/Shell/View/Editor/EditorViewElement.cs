using System.Windows.Controls;
using GarreZa.Shell.View.Editor.View;

namespace GarreZa.Shell.View.Editor;

/// <summary>
/// A document around one of the shell's default views (explorer, properties, output, error list).
/// </summary>
internal class EditorViewElement : EditorDocument
{
    public EditorViewElement(EditorElementTypeId typeId, EditorElementUserControl content, string title)
        : this(new EditorElementId(Guid.NewGuid()), typeId, content, title)
    {
    }

    /// <summary>
    /// The content is taken from the document that showed it before, so an open view can move into
    /// a new document.
    /// </summary>
    public EditorViewElement(EditorElementId elementId, EditorElementTypeId typeId, EditorElementUserControl content, string title)
        : base(EditorDocumentInfo.Create(title, typeId, elementId), Detach(content))
    {
    }

    private static EditorElementUserControl Detach(EditorElementUserControl content)
    {
        if (content.Parent is ContentControl previous)
        {
            previous.Content = null;
        }

        return content;
    }
}
