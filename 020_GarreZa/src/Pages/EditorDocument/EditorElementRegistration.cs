/*
 * Holds an editor element together with its position. The constructor is private, so Create is the
 * only outside way to build one, and it passes both values through unchanged.
 */
namespace GarreZa.Pages.EditorDocument;

internal class EditorElementRegistration
{
    private EditorElementRegistration(IEditorElement element, EditorElementPosition editorElementPosition) {
        Element = element;
        EditorElementPosition = editorElementPosition;
    }

    public IEditorElement Element { get; init; }

    public EditorElementPosition EditorElementPosition { get; init; }

    public static EditorElementRegistration Create(IEditorElement element, EditorElementPosition editorElementPosition) {
        return new EditorElementRegistration(element, editorElementPosition);
    }
}
