/*
 * Starts external processes for the application: URLs, mailto links, installers, Explorer windows
 * and programs whose exit code is needed. Most public methods funnel into Execute, which sets the
 * working directory to the file's folder and hides the window by default. ExecuteAndWaitForExe is
 * the only one that turns shell execution off.
 */
using System.Diagnostics;
using System.IO;

namespace GarreZa.Helper
{
    internal static class ProcessExecutor
    {
        private const string SupportEmailAddressBridelorDev = "dev@mail.example";
        private const string SupportEmailAddressBridelorSupport = "support@mail.example";

        public static void OpenBrowserLink(string link)
        {
            ShellExecute(link);
        }

        /// <summary>
        /// Subject and body are percent-escaped so spaces, ampersands and line breaks survive
        /// inside the mailto query.
        /// </summary>
        public static void OpenEmailClientToBridelorDev(string subject, string emailBody)
        {
            var emailOpenerMessage = $"mailto:{SupportEmailAddressBridelorDev}" +
                                     $"?Subject={Uri.EscapeDataString(subject)}" +
                                     $"&Body={Uri.EscapeDataString(emailBody)}";

            ShellExecute(emailOpenerMessage);
        }

        public static void OpenEmailClientToBridelorSupport(string subject, string emailBody)
        {
            var emailOpenerMessage = $"mailto:{SupportEmailAddressBridelorSupport}" +
                                     $"?Subject={Uri.EscapeDataString(subject)}" +
                                     $"&Body={Uri.EscapeDataString(emailBody)}";

            ShellExecute(emailOpenerMessage);
        }

        public static Process ExecuteExe(string msiFilename)
        {
            return Execute(msiFilename);
        }

        /// <summary>
        /// Returns false instead of throwing when the folder is missing or Explorer fails to start;
        /// true only means the start call succeeded.
        /// </summary>
        public static bool OpenFolderInExplorer(string folderPath)
        {
            if (!Directory.Exists(folderPath))
            {
                return false;
            }

            try
            {
                Process.Start("explorer.exe", folderPath);
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }


        public static int ExecuteAndWaitForExe(string filename)
        {
            // Shell execution is off here, so filename must name an executable file, and the
            // calling thread is blocked until that process exits.
            var process = Execute(filename, false);
            // Waits until the process has ended, so that its ExitCode can be read.
            process.WaitForExit();
            return process.ExitCode;
        }

        private static Process ShellExecute(string filename)
        {
            return Execute(filename);
        }

        private static Process Execute(string filename, bool shellExecute = true, bool hideWindow = true)
        {
            var process = new Process();
            process.StartInfo.UseShellExecute = shellExecute;
            process.StartInfo.FileName = filename;
            // Path.GetDirectoryName yields the folder part, for example C:\Tools for
            // C:\Tools\setup.exe.
            process.StartInfo.WorkingDirectory = Path.GetDirectoryName(filename);

            if (hideWindow)
            {
                process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                process.StartInfo.CreateNoWindow = true;
            }

            process.Start();
            return process;
        }
    }
}
