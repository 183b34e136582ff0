/*
 * One entry in a recent-projects list. Each mouse click or button click is forwarded as an event
 * that carries the control itself, so a single handler can tell which entry raised it. The close
 * button appears only while the pointer is over the control. Events with no subscribers are
 * skipped.
 */
using System;
using System.Windows.Controls;
using System.Windows.Input;

namespace GarreZa
{
    public partial class LatestProject : UserControl
    {
        /// <summary>
        /// Raised when the left mouse button is released anywhere over the control.
        /// </summary>
        public event Action<LatestProject> MouseClicked;

        public event Action<LatestProject> RemoveLatestProject;

        public event Action<LatestProject> RemoveProjectFromList;

        public event Action<LatestProject> OpenLatestProjectPath;

        public LatestProject()
        {
            InitializeComponent();
        }


        private void UserControl_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            MouseClicked?.Invoke(this);
        }

        private void LatestProject_OnMouseEnter(object sender, MouseEventArgs e)
        {
            // While the pointer is over the control, the close button is shown.
            m_btClose.Visibility = System.Windows.Visibility.Visible;
        }


        private void LatestProject_OnMouseLeave(object sender, MouseEventArgs e)
        {
            // Hidden rather than Collapsed, so the button keeps its layout space and the entry
            // does not resize as the pointer moves in and out.
            m_btClose.Visibility = System.Windows.Visibility.Hidden;
        }


        /// <summary>
        /// The close button and the remove button raise separate events, so subscribers can handle
        /// them differently.
        /// </summary>
        private void M_btClose_OnClick(object sender, System.Windows.RoutedEventArgs e)
        {
            RemoveLatestProject?.Invoke(this);
        }


        private void M_btRemove_OnClick(object sender, System.Windows.RoutedEventArgs e)
        {
            RemoveProjectFromList?.Invoke(this);
        }


        private void M_btOpenInExplorer_OnClick(object sender, System.Windows.RoutedEventArgs e)
        {
            OpenLatestProjectPath?.Invoke(this);
        }


    }
}
