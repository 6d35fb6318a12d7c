/*
 * Zaltenor.Toys helpers: the process-wide lock, enum descriptions, an STA task scheduler, the CUI
 * marking filter and the background job interface.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Zaltenor.Mail;

namespace Zaltenor.Toys
{
    /// <summary>Held for the life of the object: one process-wide lock around shared state.</summary>
    public sealed class GlobalLocker : IDisposable
    {
        private static readonly object _lock = new object();
        private bool _held;

        public GlobalLocker()
        {
            Monitor.Enter(_lock);
            _held = true;
        }

        public void Dispose()
        {
            if (_held)
            {
                _held = false;
                Monitor.Exit(_lock);
            }
        }
    }

    /// <summary>Enum values and the texts of their [Description] attributes (the name when there is none).</summary>
    public static class EnumHelper
    {
        public static string GetDescription(this Enum value)
        {
            FieldInfo field = value.GetType().GetField(value.ToString());
            if (field == null)
                return value.ToString();
            var attr = (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
            return attr != null ? attr.Description : value.ToString();
        }

        /// <summary>The value whose description (or name) is text; null when none matches.</summary>
        public static Enum ParseDescription(Type enumType, string text)
        {
            foreach (Enum value in Enum.GetValues(enumType))
                if (string.Equals(GetDescription(value), text, StringComparison.OrdinalIgnoreCase))
                    return value;
            foreach (Enum value in Enum.GetValues(enumType))
                if (string.Equals(value.ToString(), text, StringComparison.OrdinalIgnoreCase))
                    return value;
            return null;
        }

        public static IEnumerable<string> ToDescriptionList(Type enumType)
        {
            return Enum.GetValues(enumType).Cast<Enum>().Select(GetDescription).Distinct();
        }
    }

    /// <summary>Makes property grids and editors show an enum by its descriptions.</summary>
    public static class EnumProcessingHelper
    {
        public static void RegisterEnum<T>() where T : struct
        {
            TypeDescriptor.AddAttributes(typeof(T), new TypeConverterAttribute(typeof(DescriptionEnumConverter)));
        }

        private class DescriptionEnumConverter : EnumConverter
        {
            public DescriptionEnumConverter(Type type) : base(type) { }

            public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
            {
                if (destinationType == typeof(string) && value is Enum e)
                    return e.GetDescription();
                return base.ConvertTo(context, culture, value, destinationType);
            }

            public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
            {
                if (value is string s)
                {
                    Enum parsed = EnumHelper.ParseDescription(EnumType, s);
                    if (parsed != null)
                        return parsed;
                }
                return base.ConvertFrom(context, culture, value);
            }
        }
    }

    /// <summary>Runs tasks on a fixed number of STA threads (for COM and clipboard work).</summary>
    public sealed class StaTaskScheduler : TaskScheduler, IDisposable
    {
        private readonly BlockingCollection<Task> _tasks = new BlockingCollection<Task>();
        private readonly List<Thread> _threads;

        public StaTaskScheduler(int numberOfThreads)
        {
            if (numberOfThreads < 1)
                throw new ArgumentOutOfRangeException(nameof(numberOfThreads));
            _threads = Enumerable.Range(0, numberOfThreads).Select(i =>
            {
                var thread = new Thread(() =>
                {
                    foreach (var t in _tasks.GetConsumingEnumerable())
                        TryExecuteTask(t);
                }) { IsBackground = true };
                thread.SetApartmentState(ApartmentState.STA);
                return thread;
            }).ToList();
            _threads.ForEach(t => t.Start());
        }

        public override int MaximumConcurrencyLevel => _threads.Count;

        protected override void QueueTask(Task task) { _tasks.Add(task); }

        protected override IEnumerable<Task> GetScheduledTasks() { return _tasks.ToArray(); }

        protected override bool TryExecuteTaskInline(Task task, bool taskWasPreviouslyQueued)
        {
            return Thread.CurrentThread.GetApartmentState() == ApartmentState.STA && TryExecuteTask(task);
        }

        public void Dispose()
        {
            _tasks.CompleteAdding();
            foreach (var t in _threads)
                t.Join();
            _tasks.Dispose();
        }
    }

    /// <summary>Finds the marking of Controlled Unclassified Information in a mail.</summary>
    public static class CUIFilter
    {
        private static readonly Regex _marking = new Regex(@"(^|[^A-Za-z])CUI([^A-Za-z]|$)|CONTROLLED\s+UNCLASSIFIED\s+INFORMATION", RegexOptions.Compiled);

        /// <summary>True when the subject or the body carries a CUI marking.</summary>
        public static bool ContainsCUI(IMailItem item)
        {
            if (item == null)
                return false;
            string subject = item.Header?.Subject;
            if (!string.IsNullOrEmpty(subject) && _marking.IsMatch(subject))
                return true;
            string body = item.BodyAsPlainText;
            return !string.IsNullOrEmpty(body) && _marking.IsMatch(body);
        }
    }

    /// <summary>A job run by the main window's background worker.</summary>
    public interface IJob
    {
        bool Run(BackgroundWorker bgw);
        void Stop();
    }
}

namespace Zaltenor.Toys
{
    /// <summary>List clean-ups before a list of mails is handed to a job.</summary>
    public static class ListUtility
    {
        /// <summary>Drops null entries and later repeats of an entry, keeping the order.</summary>
        public static void Normalize<T>(ref List<T> list) where T : class
        {
            if (list == null)
                return;
            var seen = new HashSet<T>();
            var result = new List<T>(list.Count);
            foreach (T item in list)
                if (item != null && seen.Add(item))
                    result.Add(item);
            list = result;
        }

        /// <summary>A new list of the mails in their current order, without null entries.</summary>
        public static void ReindexMailFix(ref List<IMailItem> items)
        {
            if (items == null)
                return;
            items = items.Where(i => i != null).ToList();
        }
    }
}
