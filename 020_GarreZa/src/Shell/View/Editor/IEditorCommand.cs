namespace GarreZa.Shell.View.Editor
{
    /// <summary>
    /// Command send to an editor.
    /// </summary>
    public interface IEditorCommand
    {
        /// <summary>
        /// Selects the action; Data carries its argument, if there is one.
        /// </summary>
        EditorCommandType Type { get; }
        object Data { get; }
    }
}
