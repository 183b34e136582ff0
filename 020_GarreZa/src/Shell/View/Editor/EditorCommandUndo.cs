/*
 * Represents an Undo editor command. The constructor is private, so Create is the only way to
 * build one, and it always sets the type to Undo.
 */
namespace GarreZa.Shell.View.Editor
{
  internal class EditorCommandUndo : IEditorCommand
  {
    public EditorCommandType Type { get; }
    public object Data { get; }

    private EditorCommandUndo(EditorCommandType type, object data)
    {
      Type = type;
      Data = data;
    }

    public static EditorCommandUndo Create()
    {
      return new(EditorCommandType.Undo, "");
    }
  }
}
