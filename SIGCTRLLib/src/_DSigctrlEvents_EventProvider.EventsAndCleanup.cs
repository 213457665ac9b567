/*
 * Connects the explicit events of the event interface to the add_ and remove_ methods of this
 * provider, and tears down the COM connection. Finalize unadvises every sink helper still
 * recorded, using each helper's cookie, and then releases the connection point. Once it has run,
 * both fields are null, and a repeat call does nothing.
 */
using System.Runtime.InteropServices;

namespace SIGCTRLLib
{
    internal sealed partial class _DSigctrlEvents_EventProvider
    {
        /// <summary>
        /// Subscribing or unsubscribing through the interface goes straight to
        /// add_SignatureComplete or remove_SignatureComplete.
        /// </summary>
        event _DSigctrlEvents_SignatureCompleteEventHandler _DSigctrlEvents_Event.SignatureComplete
        {
            add { add_SignatureComplete(value); }
            remove { remove_SignatureComplete(value); }
        }

        event _DSigctrlEvents_ClickEventHandler _DSigctrlEvents_Event.Click
        {
            add { add_Click(value); }
            remove { remove_Click(value); }
        }

        /// <summary>
        /// Unadvises the sinks still attached and releases the connection point.
        /// </summary>
#pragma warning disable 465
        public void Finalize()
#pragma warning restore 465
        {
            // Locks on the instance so that two concurrent calls cannot both unadvise and release.
            lock (this)
            {
                // A null connection point means it was never set up or was already released, so
                // nothing is left to undo.
                if (m_ConnectionPoint != null)
                {
                    foreach (_DSigctrlEvents_SinkHelper sink in m_aEventSinkHelpers)
                    {
                        // Each sink must be unadvised with its own cookie before the connection
                        // point is released.
                        m_ConnectionPoint.Unadvise(sink.m_dwCookie);
                    }
                    m_aEventSinkHelpers.Clear();
                    // The COM reference is released only after all sinks are detached, then the
                    // field is cleared so it is never used again.
                    Marshal.ReleaseComObject(m_ConnectionPoint);
                    m_ConnectionPoint = null;
                    m_aEventSinkHelpers = null;
                }
            }
        }
    }
}
