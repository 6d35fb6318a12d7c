/*
 * Event arguments carrying one untyped object, readable and writable through Subject.
 */
using System;

namespace MailIndexer.UI
{
    public class NodeSelectedEventArgs : EventArgs
    {
        object m_Subject;

        public object Subject
        {
            get{ return m_Subject; }
            set{ m_Subject = value; }
        }
    }
}
