/*
 * Zaltenor.Toys progress types: the state a long job reports, and the event arguments that carry
 * it (a handler sets Canceled to stop the job) or a failure met on the way.
 */
using System;

namespace Zaltenor.Toys
{
    public class ProgressStatus
    {
        public long Total { get; set; }
        public long Step { get; set; }
        public int FailedItemCount { get; set; }
        public string Text { get; set; }

        /// <summary>Step as a percentage of Total, 0..100 (0 while Total is 0).</summary>
        public int Percent
        {
            get { return Total <= 0 ? 0 : (int)Math.Min(100, Math.Max(0, Step * 100 / Total)); }
        }
    }

    public class ProgressStatusEventArgs : EventArgs
    {
        public ProgressStatusEventArgs() : this(new ProgressStatus()) { }
        public ProgressStatusEventArgs(ProgressStatus status) { Status = status; }

        public ProgressStatus Status { get; set; }
        public bool Canceled { get; set; }
    }

    public class ProgressExceptionEventArgs : EventArgs
    {
        public ProgressExceptionEventArgs(Exception exception, string path)
        {
            Exception = exception;
            Path = path;
        }

        public Exception Exception { get; private set; }
        public string Path { get; private set; }
    }

    public class ExceptionEventArgs : EventArgs
    {
        public ExceptionEventArgs(Exception exception) { Exception = exception; }
        public Exception Exception { get; private set; }
    }
}
