/*
 * Makes a button a drag source for editor items and gives it its own Click. A left press sets
 * _leftButtonPressed; moving the mouse while that flag or the physical button is down starts a
 * copy-or-move drag, and releasing the button while the flag is set raises the bubbling Click
 * event. Leaving the button clears the flag, so a press dragged outside and released there
 * produces no Click.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using Calsavex.Controls.Wpf.Controls.DragAndDrop;
using Calsavex.Controls.Wpf.Controls.DragNDropCommon;

namespace Calsavex.Controls.Wpf.Controls.Button
{
    public partial class DragNDropContentButton
    {
        public static readonly RoutedEvent ClickEvent = EventManager.RegisterRoutedEvent("Click", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(DragNDropContentButton));
        public DragNDropContentButton()
        {
            InitializeComponent();
        }

        private bool _leftButtonPressed;

        private void Button_MouseMove(object sender, MouseEventArgs e)
        {
            if (_leftButtonPressed || e.LeftButton == MouseButtonState.Pressed)
            {
                var dataObject = new DataObject();

                var dragNDropEditorItem = (Content as IDragNDropEditorItem);
                // Content that is not an editor item leaves the mouse move without effect, so no
                // drag starts.
                if (dragNDropEditorItem != null)
                {
                    var copiedDragNDropItemControl = dragNDropEditorItem.Copy();

                    // The data carries the source button under the "Object" key and a
                    // default-sized copy of the content, so the original content stays in place.
                    dataObject.SetData("Object", this);
                    dataObject.SetData(DragNDropDataFormats.Content, copiedDragNDropItemControl.ToDefaultSize());

                    DragDrop.DoDragDrop(this, dataObject, DragDropEffects.Copy | DragDropEffects.Move);
                }
            }
        }

        private void Button_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            _leftButtonPressed = true;
        }

        private void Button_MouseLeave(object sender, MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            _leftButtonPressed = false;
        }

        private void Button_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (_leftButtonPressed)
            {
                OnClick();
            }
            _leftButtonPressed = false;
        }

        [Category("Behavior")]
        public event RoutedEventHandler Click
        {
            add { AddHandler(ClickEvent, value); }
            remove { RemoveHandler(ClickEvent, value); }
        }

        protected virtual void OnClick()
        {
            var newEventArgs = new RoutedEventArgs(DragNDropContentButton.ClickEvent, this);
            RaiseEvent(newEventArgs);
        }
    }
}
