namespace GarreZa.Controls.PropertyGrid.Editor
{
    /// <summary>
    /// Wird bei Veränderungsabschluß  ( Lost Focus, Hit Enter, etc.) aufgerufen
    /// </summary>
    public class PropertyEditEndedEventArgs
    {
        /// <summary>
        /// Alter Wert 
        /// </summary>
        public object OldValue { get; internal set; }

        /// <summary>
        /// Neuer Wert
        /// </summary>
        public object NewValue { get; internal set;}

        /// <summary>
        /// Eigenschaftsname
        /// </summary>
        public string PropertyName { get; internal set; }
    }
}
