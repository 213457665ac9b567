/*
 * Attach only adds a path to a list; Send builds one native message and copies one descriptor per
 * path into a single unmanaged block. It then calls MAPISendMail and always frees that block, even
 * when the call throws. The list is never cleared, so a second Send on the same instance sends the
 * earlier files again.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace quateza.client.W32Mapi
{
    /// <summary>
    /// Sends files by mail through Simple MAPI (MAPISendMail of mapi32.dll), i.e. the system's
    /// mail client.
    /// </summary>
    public class Mapi
    {
        /// <summary>
        /// These two flags are ORed into the MAPISendMail call. Logon UI lets the mail client ask
        /// for a profile, and dialog shows the compose window instead of sending at once.
        /// </summary>
        private const int MAPI_LOGON_UI = 0x00000001;
        private const int MAPI_DIALOG = 0x00000008;
        private const int SUCCESS_SUCCESS = 0;

        /// <summary>
        /// Field order and types must match the native message structure exactly, because it is
        /// marshalled sequentially. Ansi makes every string go out as a single-byte character
        /// pointer.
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
        private class MapiFileDesc
        {
            public int reserved;
            public int flags;
            /// <summary>
            /// -1 asks MAPI not to place the attachment at a position inside the body text.
            /// </summary>
            public int position = -1;
            public string path;
            public string name;
            public IntPtr type;
        }

        [DllImport("MAPI32.DLL", CharSet = CharSet.Ansi)]
        private static extern int MAPISendMail(IntPtr session, IntPtr hwnd, MapiMessage message, int flags, int reserved);

        private readonly List<string> attachments = new List<string>();

        public Mapi()
        {
        }

        public void Attach(string file)
        {
            attachments.Add(file);
        }

        /// <summary>
        /// Sends the attached files; with dialog the mail client shows the message first. False
        /// when the mail was not sent.
        /// </summary>
        public bool Send(string subject, string body, bool dialog)
        {
            MapiMessage message = new MapiMessage();
            message.subject = subject;
            message.noteText = body;
            int size = Marshal.SizeOf(typeof(MapiFileDesc));
            // The descriptors form one contiguous array, which is what the files pointer expects.
            // Entry i starts at i * size bytes, so with a size of 24 the third file (i = 2) starts
            // 48 bytes in.
            message.files = Marshal.AllocHGlobal(size * attachments.Count);
            try
            {
                for (int i = 0; i < attachments.Count; i++)
                {
                    MapiFileDesc file = new MapiFileDesc();
                    file.path = attachments[i];
                    file.name = System.IO.Path.GetFileName(attachments[i]);
                    // False is passed because the block is fresh from AllocHGlobal, so there is no
                    // earlier content whose strings would have to be freed.
                    Marshal.StructureToPtr(file, new IntPtr(message.files.ToInt64() + i * size), false);
                }
                message.fileCount = attachments.Count;
                // No session or parent window is passed. Only a zero return counts as sent, so a
                // cancelled dialog or any MAPI error gives false.
                return MAPISendMail(IntPtr.Zero, IntPtr.Zero, message, MAPI_LOGON_UI | (dialog ? MAPI_DIALOG : 0), 0) == SUCCESS_SUCCESS;
            }
            finally
            {
                // StructureToPtr made unmanaged copies of each path and name string.
                // DestroyStructure releases them before the block itself is freed.
                for (int i = 0; i < attachments.Count; i++)
                    Marshal.DestroyStructure(new IntPtr(message.files.ToInt64() + i * size), typeof(MapiFileDesc));
                Marshal.FreeHGlobal(message.files);
            }
        }
    }
}
