// Stand-in for CommandLineParser 1.8 (CommandLine.dll): OptionAttribute, OptionListAttribute,
// ValueListAttribute, CommandLineParser.ParseArguments and CommandLine.Text.CopyrightInfo, the
// members the program calls. It parses for real: fields of the target object marked with the
// attributes receive the values of the arguments.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;

namespace CommandLine
{
    /// <summary>An option given by a short name (-h, -sb) and/or a long name (--help).</summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false)]
    public class OptionAttribute : Attribute
    {
        public OptionAttribute(string shortName, string longName)
        {
            ShortName = shortName;
            LongName = longName;
        }

        public string ShortName { get; private set; }
        public string LongName { get; private set; }
        public bool Required { get; set; }
        public string HelpText { get; set; }
    }

    /// <summary>An option whose value is split at a separator into a list of strings.</summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false)]
    public class OptionListAttribute : OptionAttribute
    {
        public OptionListAttribute(string shortName, string longName, char separator)
            : base(shortName, longName)
        {
            Separator = separator;
        }

        public char Separator { get; private set; }
    }

    /// <summary>Receives the arguments that are no option and no option's value.</summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false)]
    public class ValueListAttribute : Attribute
    {
        public ValueListAttribute(Type concreteType)
        {
            ConcreteType = concreteType;
        }

        public Type ConcreteType { get; private set; }
        public int MaximumElements { get; set; } = -1;
    }

    /// <summary>Fills the marked fields of an options object from the arguments.</summary>
    public class CommandLineParser
    {
        private sealed class Target
        {
            public MemberInfo Member;
            public OptionAttribute Option;

            public Type Type => Member is FieldInfo f ? f.FieldType : ((PropertyInfo)Member).PropertyType;

            public void Set(object options, object value)
            {
                if (Member is FieldInfo f) f.SetValue(options, value);
                else ((PropertyInfo)Member).SetValue(options, value, null);
            }
        }

        public bool ParseArguments(string[] args, object options)
        {
            return ParseArguments(args, options, null);
        }

        /// <summary>
        /// helpWriter is ignored here: a failed parse returns false and writes nothing.
        /// CommandLineParser, on failure, calls the options' HelpOption method and writes its text
        /// to helpWriter.
        /// </summary>
        public bool ParseArguments(string[] args, object options, System.IO.TextWriter helpWriter)
        {
            if (args == null) throw new ArgumentNullException(nameof(args));
            if (options == null) throw new ArgumentNullException(nameof(options));

            List<Target> targets = new List<Target>();
            Target valueList = null;
            ValueListAttribute valueListAttribute = null;
            foreach (MemberInfo member in options.GetType().GetMembers(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
            {
                if (!(member is FieldInfo) && !(member is PropertyInfo)) continue;
                OptionAttribute option = (OptionAttribute)Attribute.GetCustomAttribute(member, typeof(OptionAttribute));
                if (option != null)
                {
                    targets.Add(new Target { Member = member, Option = option });
                }
                ValueListAttribute vl = (ValueListAttribute)Attribute.GetCustomAttribute(member, typeof(ValueListAttribute));
                if (vl != null)
                {
                    valueList = new Target { Member = member };
                    valueListAttribute = vl;
                }
            }

            // As in 1.8, the value list is created when parsing begins, so it is empty, not null,
            // when no value is given.
            IList<string> values = null;
            if (valueList != null)
            {
                values = (IList<string>)Activator.CreateInstance(valueListAttribute.ConcreteType);
                valueList.Set(options, values);
            }

            HashSet<Target> seen = new HashSet<Target>();
            for (int i = 0; i < args.Length; i++)
            {
                string arg = args[i];
                if (arg.StartsWith("--", StringComparison.Ordinal) && arg.Length > 2)
                {
                    string name = arg.Substring(2);
                    string inline = null;
                    int eq = name.IndexOf('=');
                    if (eq > 0)
                    {
                        inline = name.Substring(eq + 1);
                        name = name.Substring(0, eq);
                    }
                    Target t = targets.Find(x => !string.IsNullOrEmpty(x.Option.LongName) && x.Option.LongName == name);
                    if (t == null || !Assign(t, options, args, ref i, inline)) return false;
                    seen.Add(t);
                }
                else if (arg.StartsWith("-", StringComparison.Ordinal) && arg.Length > 1)
                {
                    string name = arg.Substring(1);
                    Target t = targets.Find(x => !string.IsNullOrEmpty(x.Option.ShortName) && x.Option.ShortName == name);
                    if (t != null)
                    {
                        if (!Assign(t, options, args, ref i, null)) return false;
                        seen.Add(t);
                        continue;
                    }
                    // -ovalue: a one-letter option with its value attached.
                    t = targets.Find(x => x.Option.ShortName == name.Substring(0, 1));
                    if (t != null && t.Type != typeof(bool))
                    {
                        if (!Assign(t, options, args, ref i, name.Substring(1))) return false;
                        seen.Add(t);
                        continue;
                    }
                    // -abc: one-letter switches given together.
                    foreach (char c in name)
                    {
                        t = targets.Find(x => x.Option.ShortName == c.ToString());
                        if (t == null || t.Type != typeof(bool)) return false;
                        t.Set(options, true);
                        seen.Add(t);
                    }
                }
                else
                {
                    if (values == null) return false;
                    if (valueListAttribute.MaximumElements >= 0 && values.Count >= valueListAttribute.MaximumElements) return false;
                    values.Add(arg);
                }
            }

            foreach (Target t in targets)
            {
                if (t.Option.Required && !seen.Contains(t)) return false;
            }
            return true;
        }

        private static bool Assign(Target t, object options, string[] args, ref int i, string inline)
        {
            Type type = t.Type;
            if (type == typeof(bool) && inline == null)
            {
                t.Set(options, true);
                return true;
            }
            string value = inline;
            if (value == null)
            {
                if (i + 1 >= args.Length) return false;
                value = args[++i];
            }
            if (t.Option is OptionListAttribute list)
            {
                List<string> items = new List<string>(value.Split(new[] { list.Separator }, StringSplitOptions.RemoveEmptyEntries));
                t.Set(options, items);
                return true;
            }
            try
            {
                Type target = Nullable.GetUnderlyingType(type) ?? type;
                object converted = target.IsEnum
                    ? Enum.Parse(target, value, true)
                    : Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
                t.Set(options, converted);
                return true;
            }
            catch (FormatException)
            {
                return false;
            }
            catch (OverflowException)
            {
                return false;
            }
            catch (ArgumentException)
            {
                return false;
            }
        }
    }
}

namespace CommandLine.Text
{
    /// <summary>Copyright line: "Copyright (C) 2009 - 2022 Author".</summary>
    public class CopyrightInfo
    {
        private readonly string author;
        private readonly int[] years;

        public CopyrightInfo(string author, params int[] years)
        {
            if (author == null) throw new ArgumentNullException(nameof(author));
            if (years == null || years.Length == 0) throw new ArgumentException("years");
            this.author = author;
            this.years = years;
        }

        public override string ToString()
        {
            StringBuilder text = new StringBuilder("Copyright (C) ");
            for (int i = 0; i < years.Length; i++)
            {
                text.Append(years[i].ToString(CultureInfo.InvariantCulture));
                if (i + 1 < years.Length)
                {
                    text.Append(years[i + 1] - years[i] > 1 ? " - " : ", ");
                }
            }
            return text.Append(' ').Append(author).ToString();
        }
    }
}
