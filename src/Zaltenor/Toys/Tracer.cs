/*
 * Zaltenor.Toys.Tracer and Log: the program's trace output (System.Diagnostics.Trace plus an
 * optional log file) and the named log scopes whose lines the UI and the command line show.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace Zaltenor.Toys
{
    /// <summary>
    /// WARN, error and SevereError have the same values as Warning, Error and Severe. For a shared
    /// value Enum.ToString may return either name, so the label that TraceException writes can show
    /// either one.
    /// </summary>
    public enum ErrorLevel
    {
        Info = 0,
        Warning = 1,
        WARN = Warning,
        Error = 2,
        error = Error,
        High = 3,
        Severe = 4,
        SevereError = Severe,
    }

    public static class Tracer
    {
        /// <summary>
        /// Makes appends from several threads take turns, so they do not fight over the file and
        /// fail with an IOException that Write would swallow.
        /// </summary>
        private static readonly object _sync = new object();

        /// <summary>When set, every traced line is appended to this file as well.</summary>
        public static string LogFile { get; set; }

        public static void TraceLine(string text)
        {
            Trace.WriteLine(text);
            Write(text);
        }

        /// <summary>
        /// Debug.WriteLine is compiled only into DEBUG builds, so in other builds the text reaches
        /// only LogFile.
        /// </summary>
        public static void TraceDebug(string text)
        {
            Debug.WriteLine(text);
            Write(text);
        }

        public static void TraceException(Exception ex) { TraceException(ex, null, false, ErrorLevel.Error); }
        public static void TraceException(Exception ex, bool notify) { TraceException(ex, null, notify, ErrorLevel.Error); }
        public static void TraceException(Exception ex, ErrorLevel level) { TraceException(ex, null, false, level); }
        public static void TraceException(Exception ex, bool notify, ErrorLevel level) { TraceException(ex, null, notify, level); }
        public static void TraceException(Exception ex, string title) { TraceException(ex, title, false, ErrorLevel.Error); }
        public static void TraceException(Exception ex, string title, bool notify) { TraceException(ex, title, notify, ErrorLevel.Error); }
        public static void TraceException(Exception ex, string title, ErrorLevel level) { TraceException(ex, title, false, level); }

        /// <summary>Traces the exception; with notify the user sees its message in an error box.</summary>
        public static void TraceException(Exception ex, string title, bool notify, ErrorLevel level)
        {
            if (ex == null)
                return;
            // Example: level Warning with title "Load" gives "Warning: Load: " followed by
            // ex.ToString, which holds the type, message and stack. The box below shows only
            // ex.Message.
            TraceLine(level + ": " + (title != null ? title + ": " : string.Empty) + ex);
            if (notify)
                NotifyBox.ShowError(ex.Message);
        }

        private static void Write(string text)
        {
            string file = LogFile;
            if (string.IsNullOrEmpty(file))
                return;
            // Only these two exception types are caught, so a log file that cannot be written does
            // not break tracing. Any other exception from AppendAllText reaches the caller.
            try
            {
                lock (_sync)
                    File.AppendAllText(file, DateTime.Now.ToString("s") + " " + text + Environment.NewLine);
            }
            catch (IOException) { }
            catch (UnauthorizedAccessException) { }
        }
    }

    /// <summary>A named log scope: traces its start and end; its lines go to the Log events.</summary>
    public class Log : IDisposable
    {
        public delegate void LogDelegate(string text);

        public static event LogDelegate LogInformationEvent;
        public static event LogDelegate LogWarningEvent;
        public static event LogDelegate LogErrorEvent;

        private readonly string _name;
        private readonly Stopwatch _watch = Stopwatch.StartNew();

        /// <summary>
        /// Frame 1 is the method that called new Log(). GetMethod can return null, which leaves the
        /// scope name null, and JIT inlining can change which frame is found.
        /// </summary>
        public Log() : this(new StackFrame(1).GetMethod()?.Name) { }

        public Log(string name)
        {
            _name = name;
            // The entry and exit lines go through TraceDebug, so outside DEBUG builds they reach
            // only LogFile.
            Tracer.TraceDebug("> " + _name);
        }

        /// <summary>
        /// The trace line carries the scope name, but the event handlers receive only the bare
        /// text.
        /// </summary>
        public void Info(string text) { Tracer.TraceLine(_name + ": " + text); LogInformationEvent?.Invoke(text); }
        public void Warning(string text) { Tracer.TraceLine(_name + ": " + text); LogWarningEvent?.Invoke(text); }
        public void Error(string text) { Tracer.TraceLine(_name + ": " + text); LogErrorEvent?.Invoke(text); }
        /// <summary>
        /// Handlers receive "text: message", and then the full exception is traced a second time
        /// under the scope name at the matching level.
        /// </summary>
        public void Warning(string text, Exception ex) { Warning(text + ": " + ex.Message); Tracer.TraceException(ex, _name, ErrorLevel.Warning); }
        public void Error(string text, Exception ex) { Error(text + ": " + ex.Message); Tracer.TraceException(ex, _name, ErrorLevel.Error); }

        /// <summary>
        /// Nothing guards a second call, so each Dispose writes another exit line.
        /// </summary>
        public void Dispose()
        {
            Tracer.TraceDebug("< " + _name + " " + _watch.ElapsedMilliseconds + " ms");
        }
    }
}
