/*
 * Base class for property editors. It holds the edited PropertyItem and lets derived editors
 * publish edit-ended values to EditChanged subscribers through RaiseItemChangedEvent.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace GarreZa.Controls.PropertyGrid.Editor
{
    public class PropertyUserControl : UserControl, IPropertyEditor
    {
        public event EventHandler<PropertyEditEndedEventArgs> EditChanged;

        /// <summary>
        /// Ereignis das einen Wertechanged signalisiert
        /// </summary>
        /// <param name="args"></param>
        internal void RaiseItemChangedEvent(PropertyEditEndedEventArgs args)
        {
            // When there are no subscribers the event is null, so raising is skipped.
            if (EditChanged is { })
            {
                this.EditChanged(this, args);
            }
        }

        public PropertyItem Item { get; set; }
    }
}
