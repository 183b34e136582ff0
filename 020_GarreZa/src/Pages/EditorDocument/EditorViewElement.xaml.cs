/*
 * Editor element that shows a view inside this control, with a type id and a title, and it starts
 * out active.
 */
using Calsavex.Wpf.View;

namespace GarreZa.Pages.EditorDocument;

public partial class EditorViewElement : IEditorElement
{
    private UserControlBase _content = null!;

    public EditorViewElement(EditorElementTypeId typeId, UserControlBase content, string title) {
        InitializeComponent();

        TypeId = typeId;

        ChangeContent(content);

        Title = title;

        IsActive = true;
    }

    public EditorElementTypeId TypeId { get; init; }

    public EditorElementId Id { get; init; }

    UserControlBase IEditorElement.Content => _content;

    /// <summary>
    /// Updates the field behind the interface's Content and the control's own displayed Content
    /// together, so both refer to the same view.
    /// </summary>
    public void ChangeContent(UserControlBase content) {
        _content = content;

        Content = _content;
    }

    public void OnClose() { }
}
