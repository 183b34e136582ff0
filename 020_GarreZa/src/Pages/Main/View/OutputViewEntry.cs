#region Using Directives

#endregion Using Directives
namespace GarreZa.Pages.Main.View
{
    /// <summary>
    /// Class OutputViewEntry.
    /// </summary>
    public class OutputViewEntry
    {
        /// <summary>
        /// Instances come only from the factory methods; type and text cannot change afterwards.
        /// </summary>
        private OutputViewEntry(OutputViewEntryType outputViewEntryType, string text)
        {
            OutputViewEntryType = outputViewEntryType;
            Text = text;
        }

        /// <summary>
        /// Gets the log level type.
        /// </summary>
        /// <value>The log level type.</value>
        public OutputViewEntryType OutputViewEntryType { get; }

        /// <summary>
        /// Gets the text.
        /// </summary>
        /// <value>The text to log.</value>
        public string Text { get; }

        /// <summary>
        /// Information level.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <returns>Returns the output view entry</returns>
        public static OutputViewEntry Info(string text)
        {
            return new OutputViewEntry(OutputViewEntryType.Info, text);
        }

        /// <summary>
        /// Warning level.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <returns>Returns the output view entry</returns>
        public static OutputViewEntry Warning(string text)
        {
            return new OutputViewEntry(OutputViewEntryType.Warning, text);
        }

        /// <summary>
        /// Error level.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <returns>Returns the output view entry</returns>
        public static OutputViewEntry Error(string text)
        {
            return new OutputViewEntry(OutputViewEntryType.Error, text);
        }

        /// <summary>
        /// Fatal error level.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <returns>Returns the output view entry</returns>
        public static OutputViewEntry FatalError(string text)
        {
            return new OutputViewEntry(OutputViewEntryType.FatalError, text);
        }

        /// <summary>
        /// Debug level.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <returns>Returns the output view entry</returns>
        public static OutputViewEntry Debug(string text)
        {
            return new OutputViewEntry(OutputViewEntryType.Debug, text);
        }


        /// <summary>
        /// Link.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <returns>Returns the output view entry</returns>
        public static OutputViewEntry Link(string text)
        {
            return new OutputViewEntry(OutputViewEntryType.Link, text);
        }
        /// <summary>
        /// Creates the specified level.
        /// </summary>
        /// <param name="outputViewEntryType">Type of the log level.</param>
        /// <param name="text">The text to log.</param>
        /// <returns>Returns the output view entry</returns>
        public static OutputViewEntry Create(OutputViewEntryType outputViewEntryType, string text)
        {
            // For callers that choose the type at run time; Link entries made this way must still
            // hold a valid absolute URI.
            return new OutputViewEntry(outputViewEntryType, text);
        }
    }
}
