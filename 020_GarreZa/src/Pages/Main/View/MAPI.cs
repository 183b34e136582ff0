/*
 * Builds a Simple MAPI message in unmanaged memory and passes it to MAPISendMail, which opens the
 * mail client's compose window. Each path queued by AddAttachment becomes one MapiFileDesc record
 * in an unmanaged array, and the message points at that array. The finally block frees the
 * marshaled strings and the array whether the call returns or throws. The list is never cleared,
 * so paths added before one call are attached again on the next.
 */
using System.Runtime.InteropServices;

namespace GarreZa.Pages.Main.View
{
    /// <summary>
    /// Opens a new e-mail in the default mail client of Windows through Simple MAPI, with files
    /// attached; the user edits and sends it.
    /// </summary>
    internal class MAPI
    {
        /// <summary>
        /// Simple MAPI flags: MAPI_LOGON_UI lets MAPI show a logon dialog when it needs one, and
        /// MAPI_DIALOG shows the compose window instead of sending at once.
        /// </summary>
        private const int MAPI_LOGON_UI = 0x00000001;
        private const int MAPI_DIALOG = 0x00000008;

        private readonly List<string> _attachments = new();

        public void AddAttachment(string path) => _attachments.Add(path);

        /// <summary>
        /// Shows the mail client's compose window; returns the MAPI result code (0 is success).
        /// </summary>
        public int SendMailPopup(string subject, string body)
        {
            // Every record has the same marshaled size, so record i starts at i * size. With no
            // attachments there is no buffer, and the message carries a zero pointer.
            int size = Marshal.SizeOf<MapiFileDesc>();
            IntPtr files = _attachments.Count == 0 ? IntPtr.Zero : Marshal.AllocHGlobal(size * _attachments.Count);
            try
            {
                for (int i = 0; i < _attachments.Count; i++)
                {
                    // A position of -1 tells MAPI not to place the attachment inside the body
                    // text.
                    var file = new MapiFileDesc { position = -1, path = _attachments[i], name = Path.GetFileName(_attachments[i]) };
                    // false because the buffer is new and holds no earlier strings to free.
                    Marshal.StructureToPtr(file, files + (i * size), false);
                }

                var message = new MapiMessage { subject = subject, noteText = body, fileCount = _attachments.Count, files = files };
                // A zero session lets MAPI open its own, and a zero window handle gives the dialog
                // no owner. MapiMessage is a class, so the marshaler passes it as a pointer.
                return MAPISendMail(IntPtr.Zero, IntPtr.Zero, message, MAPI_LOGON_UI | MAPI_DIALOG, 0);
            }
            finally
            {
                for (int i = 0; i < _attachments.Count; i++)
                {
                    // Frees the ANSI strings StructureToPtr allocated for each path and name. With
                    // no attachments the loop does not run.
                    Marshal.DestroyStructure<MapiFileDesc>(files + (i * size));
                }
                if (files != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(files);
                }
            }
        }

        [DllImport("MAPI32.DLL", CharSet = CharSet.Ansi)]
        private static extern int MAPISendMail(IntPtr session, IntPtr hwnd, MapiMessage message, int flags, int reserved);

        /// <summary>
        /// Field order and types follow the Simple MAPI MapiMessage layout, so reordering them
        /// breaks the call. The recipient count stays 0, so the user adds recipients in the dialog.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private class MapiMessage
        {
            public int reserved;
            public string subject;
            public string noteText;
            public string messageType;
            public string dateReceived;
            public string conversationID;
            public int flags;
            public IntPtr originator;
            public int recipCount;
            public IntPtr recips;
            public int fileCount;
            public IntPtr files;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private struct MapiFileDesc
        {
            public int reserved;
            public int flags;
            public int position;
            public string path;
            public string name;
            public IntPtr type;
        }
    }
}
