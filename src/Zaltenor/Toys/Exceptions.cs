/*
 * Zaltenor.Toys exceptions: the kinds of failure the program tells apart.
 */
using System;

namespace Zaltenor.Toys
{
    /// <summary>A failure that ends the program.</summary>
    public class CriticalException : Exception
    {
        public CriticalException() { }
        public CriticalException(string message) : base(message) { }
        public CriticalException(string message, Exception inner) : base(message, inner) { }
    }

    /// <summary>A failure of the current job, shown to the user.</summary>
    public class ErrorException : Exception
    {
        public ErrorException() { }
        public ErrorException(string message) : base(message) { }
        public ErrorException(string message, Exception inner) : base(message, inner) { }
    }

    /// <summary>A refused request (busy, not possible now), shown as a warning.</summary>
    public class WarningException : Exception
    {
        public WarningException() { }
        public WarningException(string message) : base(message) { }
        public WarningException(string message, Exception inner) : base(message, inner) { }
    }

    /// <summary>The user canceled the job.</summary>
    public class CancelException : Exception
    {
        public CancelException() { }
        public CancelException(string message) : base(message) { }
        public CancelException(string message, Exception inner) : base(message, inner) { }
    }
}
