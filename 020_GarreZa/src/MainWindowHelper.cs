/*
 * Gives static access to the main window's output pane for code that has no window reference.
 * Writes are silently dropped until Init stores a window.
 */
using GarreZa.Pages.Main.View;
using GarreZa.Settings.Service;

namespace GarreZa
{
    public static class MainWindowHelper
    {
        private static MainWindow _mainWindow;


        /// <summary>
        /// Before Init has been called, nothing is written and no error is raised.
        /// </summary>
        public static void OutputWriteLine(string v)
        {
            if (_mainWindow is not null)
            {
                _mainWindow.OutputWriteLine(v);
            }
        }


        public static void OutputWriteLineHyperLink(string v)
        {
            if (_mainWindow is not null)
            {
                _mainWindow.OutputWriteLineHyperlink(v);
            }
        }


        /// <summary>
        /// Later calls replace the stored window; every output method uses whichever window was set
        /// last.
        /// </summary>
        internal static void Init(MainWindow mainWindow)
        {
            _mainWindow = mainWindow;
        }
    }
}
