/*
 * Represents a Delete editor command. The constructor is private, so Create is the only way to
 * build one, and it always sets the type to Delete.
 */
namespace GarreZa.Shell.View.Editor
{
  internal class EditorCommandDelete : IEditorCommand
  {
    public EditorCommandType Type { get; }
    public object Data { get; }

    private EditorCommandDelete(EditorCommandType type, object data)
    {
      Type = type;
      Data = data;
    }

    public static EditorCommandDelete Create()
    {
      return new(EditorCommandType.Delete, "");
    }
  }
}
