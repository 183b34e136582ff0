namespace GarreZa.Shell.View.Editor
{
    /// <summary>
    /// Represent an editor document, a specific plugin to open in a editor area.
    /// </summary>
    public interface IEditorDocument : IEditorElement
    {
        /// <summary>
        /// Shows a message over the document with a button; the button reads "Ok" unless other text
        /// is given.
        /// </summary>
        void ShowOverlay(string message, string buttonText = "Ok");
    }
}
