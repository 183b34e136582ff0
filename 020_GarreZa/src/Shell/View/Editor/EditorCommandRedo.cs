/*
 * Represents a Redo editor command. The constructor is private, so Create is the only way to build
 * one, and it always sets the type to Redo.
 */
namespace GarreZa.Shell.View.Editor
{
  internal class EditorCommandRedo : IEditorCommand
  {
    public EditorCommandType Type { get; }
    public object Data { get; }

    private EditorCommandRedo(EditorCommandType type, object data)
    {
      Type = type;
      Data = data;
    }

    public static EditorCommandRedo Create()
    {
      return new(EditorCommandType.Redo, "");
    }
  }
}
