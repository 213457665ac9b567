/*
 * Connects .NET delegates to the events of a COM connection point. The constructor stores the
 * connection point container. The first add call runs Init, which finds the connection point and
 * creates the list of sink helpers. Each add advises a new helper that holds one delegate and its
 * cookie. Each remove unadvises the first helper whose delegate equals the handler; when that was
 * the last one, it releases the connection point and drops the list, so the next add runs Init
 * again. Add and remove run under a lock on the provider instance.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using ComTypes = System.Runtime.InteropServices.ComTypes;

namespace SIGCTRLLib
{
    internal sealed partial class _DSigctrlEvents_EventProvider : _DSigctrlEvents_Event, IDisposable
    {
        /// <summary>
        /// Cast from the constructor argument and used only by Init to look up the connection
        /// point.
        /// </summary>
        private ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// Holds one sink helper per added handler; it is null before the first add and after the
        /// last handler is removed.
        /// </summary>
        private ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Null until Init runs and again after the last sink is released; the add methods check it
        /// to decide whether Init must run.
        /// </summary>
        private ComTypes.IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Called only from the add methods, while they hold the lock.
        /// </summary>
        private void Init()
        {
            ComTypes.IConnectionPoint CP = null;
            Guid tmp = new Guid(new byte[] { 0xd9, 0xa8, 0x47, 0x24, 0x78, 0x2c, 0xd3, 0x11, 0xbb, 0x6c, 0x0, 0x50, 0x4, 0x4, 0xca, 0x4 });
            m_ConnectionPointContainer.FindConnectionPoint(ref tmp, out CP);
            m_ConnectionPoint = CP;

            // A new list is created on each Init, so setup after a full release starts empty.
            this.m_aEventSinkHelpers = new ArrayList();
        }

        public void add_SignatureComplete(_DSigctrlEvents_SignatureCompleteEventHandler handler)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }

                _DSigctrlEvents_SinkHelper tmp = new _DSigctrlEvents_SinkHelper();
                int cookie = 0;
                // Advise registers the helper with the COM source and returns the cookie that
                // Unadvise needs later.
                m_ConnectionPoint.Advise(tmp, out cookie);
                tmp.m_dwCookie = cookie;
                tmp.m_SignatureCompleteDelegate = handler;
                m_aEventSinkHelpers.Add(tmp);
            }
        }

        public void remove_SignatureComplete(_DSigctrlEvents_SignatureCompleteEventHandler handler)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers == null)
                    return;

                int count = m_aEventSinkHelpers.Count;

                for (int i = 0; i < count; i++)
                {
                    _DSigctrlEvents_SinkHelper tmp = (_DSigctrlEvents_SinkHelper)m_aEventSinkHelpers[i];
                    // Only the first match is removed, so a handler added twice needs two
                    // removals; delegate Equals compares target and method.
                    if (tmp.m_SignatureCompleteDelegate != null && tmp.m_SignatureCompleteDelegate.Equals(handler))
                    {
                        m_aEventSinkHelpers.RemoveAt(i);
                        m_ConnectionPoint.Unadvise(tmp.m_dwCookie);
                        // count was read before RemoveAt, so a value of 1 means the list is now
                        // empty; with one handler, count is 1 and the connection point is
                        // released.
                        if (count == 1)
                        {
                            // This is last sink, release CP
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            // With the list null, later removes return early, and the next add
                            // runs Init again.
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
        }

        public void add_Click(_DSigctrlEvents_ClickEventHandler handler)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }

                _DSigctrlEvents_SinkHelper tmp = new _DSigctrlEvents_SinkHelper();
                int cookie = 0;
                m_ConnectionPoint.Advise(tmp, out cookie);
                tmp.m_dwCookie = cookie;
                tmp.m_ClickDelegate = handler;
                m_aEventSinkHelpers.Add(tmp);
            }
        }

        public void remove_Click(_DSigctrlEvents_ClickEventHandler handler)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers == null)
                    return;

                int count = m_aEventSinkHelpers.Count;

                for (int i = 0; i < count; i++)
                {
                    _DSigctrlEvents_SinkHelper tmp = (_DSigctrlEvents_SinkHelper)m_aEventSinkHelpers[i];
                    // Helpers created by add_SignatureComplete have no click delegate, so they are
                    // skipped here.
                    if (tmp.m_ClickDelegate != null && tmp.m_ClickDelegate.Equals(handler))
                    {
                        m_aEventSinkHelpers.RemoveAt(i);
                        m_ConnectionPoint.Unadvise(tmp.m_dwCookie);
                        if (count == 1)
                        {
                            // This is last sink, release CP
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
        }

        public _DSigctrlEvents_EventProvider(Object ConnectionPointContainer)
        {
            m_ConnectionPointContainer = (ComTypes.IConnectionPointContainer)ConnectionPointContainer;
        }

        public void Dispose()
        {
            // Runs the Finalize cleanup directly, then tells the garbage collector not to run the
            // finalizer again.
            Finalize();
            System.GC.SuppressFinalize(this);
        }
    }
}
