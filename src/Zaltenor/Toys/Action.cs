/*
 * Zaltenor.Toys.Action: the base of the program's commands. Run() registers the action with the
 * ActionManager, calls DoWork and reports start, progress and stop; DoWork reports through
 * ReportProgress / ReportProgressIfNeeded, which return false once the action was canceled.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Zaltenor.Toys
{
    /// <summary>Progress of a running action, with elapsed and estimated remaining time.</summary>
    public class ActionProgress
    {
        internal DateTime StartTime = DateTime.Now;

        public long Total { get; set; }
        public long Step { get; set; }
        public string Text { get; set; }

        public TimeSpan Elapsed => DateTime.Now - StartTime;

        public string ElapsedTimeString => FormatSpan(Elapsed);

        /// <summary>Estimated from the rate so far; empty while no step is done.</summary>
        public string RemainingTimeString
        {
            get
            {
                if (Step <= 0 || Total <= Step)
                    return FormatSpan(TimeSpan.Zero);
                return FormatSpan(TimeSpan.FromTicks(Elapsed.Ticks / Step * (Total - Step)));
            }
        }

        private static string FormatSpan(TimeSpan span)
        {
            return string.Format("{0:00}:{1:00}:{2:00}", (int)span.TotalHours, span.Minutes, span.Seconds);
        }
    }

    public class ActionEventArgs : EventArgs
    {
        public ActionEventArgs(Action action) { Action = action; }
        public Action Action { get; private set; }
    }

    public abstract class Action
    {
        /// <summary>The least time between two reports of ReportProgressIfNeeded.</summary>
        public static TimeSpan DefaultReportTimeout = TimeSpan.FromSeconds(10);

        private DateTime _lastReport = DateTime.MinValue;

        protected Action(string title) : this(title, null) { }

        protected Action(string title, string description)
        {
            Title = title;
            Description = description;
            Progress = new ActionProgress();
            ReportTimeout = DefaultReportTimeout;
        }

        public string Title { get; set; }
        public string Description { get; set; }
        public Image Image { get; set; }
        public ActionProgress Progress { get; private set; }
        public TimeSpan ReportTimeout { get; set; }
        public bool CanBeCanceled { get; set; }
        /// <summary>When set, a second action of the same type is not started while one runs.</summary>
        public bool OnlySingle { get; set; }
        public bool Started { get; private set; }
        public bool Canceled { get; set; }

        /// <summary>True when the report timeout has passed since the last report.</summary>
        public bool NeedToReport => DateTime.Now - _lastReport >= ReportTimeout;

        protected abstract void DoWork();

        /// <summary>Runs the action on the calling thread.</summary>
        public void Run()
        {
            if (OnlySingle && ActionManager.IsRunning(GetType()))
                return;
            Canceled = false;
            Progress.StartTime = DateTime.Now;
            Started = true;
            ActionManager.Started(this);
            try
            {
                DoWork();
            }
            catch (CancelException)
            {
                Canceled = true;
            }
            finally
            {
                Started = false;
                ActionManager.Stopped(this);
            }
        }

        public void Cancel()
        {
            if (CanBeCanceled)
                Canceled = true;
        }

        /// <summary>Reports progress; returns false when the action was canceled.</summary>
        public bool ReportProgress()
        {
            _lastReport = DateTime.Now;
            ActionManager.Report(this);
            return !Canceled;
        }

        /// <summary>Reports only when the report timeout has passed; returns false when canceled.</summary>
        public bool ReportProgressIfNeeded()
        {
            if (NeedToReport)
                return ReportProgress();
            return !Canceled;
        }
    }

    /// <summary>Keeps the running actions; the last started one is the current action.</summary>
    public static class ActionManager
    {
        private static readonly List<Action> _running = new List<Action>();

        public static event EventHandler<ActionEventArgs> EventActionStarted;
        public static event EventHandler<ActionEventArgs> EventActionStoped;
        public static event EventHandler<ActionEventArgs> EventReportProgress;

        public static Action CurrentAction
        {
            get { lock (_running) return _running.Count > 0 ? _running[_running.Count - 1] : null; }
        }

        internal static bool IsRunning(Type type)
        {
            lock (_running) return _running.Exists(a => a.GetType() == type);
        }

        internal static void Started(Action action)
        {
            lock (_running) _running.Add(action);
            EventActionStarted?.Invoke(null, new ActionEventArgs(action));
        }

        internal static void Stopped(Action action)
        {
            lock (_running) _running.Remove(action);
            EventActionStoped?.Invoke(null, new ActionEventArgs(action));
        }

        internal static void Report(Action action)
        {
            EventReportProgress?.Invoke(null, new ActionEventArgs(action));
        }

        /// <summary>Cancels the current action.</summary>
        public static void StopCurrent()
        {
            CurrentAction?.Cancel();
        }

        public static void CancelAll()
        {
            Action[] all;
            lock (_running) all = _running.ToArray();
            foreach (var a in all)
                a.Cancel();
        }
    }
}
