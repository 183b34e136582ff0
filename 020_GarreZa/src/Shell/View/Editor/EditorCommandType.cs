namespace GarreZa.Shell.View.Editor
{
    /// <summary>
    /// Used for editor commands.
    /// </summary>
    public enum EditorCommandType
    {
        /// <summary>
        /// Zero is the default, so an unset command type reads as None.
        /// </summary>
        None,
        Undo = 1000,
        Redo = 2000,
        Delete = 3000
    }
}
