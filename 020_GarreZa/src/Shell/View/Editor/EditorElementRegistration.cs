/*
 * Pairs an editor element with the position it is placed at. Create is the sole factory, and the
 * init accessors accept assignment only while the object is being constructed.
 */
namespace GarreZa.Shell.View.Editor
{
  internal class EditorElementRegistration
  {
    public IEditorElement Element { get; init; }
    public EditorElementPosition EditorElementPosition { get; init; }


    private EditorElementRegistration(IEditorElement element, EditorElementPosition editorElementPosition)
    {
      Element = element;
      EditorElementPosition = editorElementPosition;
    }

    public static EditorElementRegistration Create(IEditorElement element,
      EditorElementPosition editorElementPosition)
    {
      return new(element, editorElementPosition);
    }
  }
}
