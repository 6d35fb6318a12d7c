/*
 * Models a search expression as a tree: Group nodes hold an ordered list of Clause and Group
 * children, and every node carries the LogicalOperator that joins it to the next sibling.
 * Group.ToString walks the tree recursively, wrapping each group in parentheses and writing a
 * node's operator only when another sibling follows it. The static helpers convert comparison
 * operators to and from the display strings listed in the operator arrays. SearchAllFieldsGroup
 * builds a ready-made group that ORs one term across the indexed fields.
 */
using MailIndexer.Indexing;
using MailIndexer.ProjectManagement;
using Zaltenor.SmartFormats;
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using System.Xml.Serialization;

namespace MailIndexer.UI
{
    /// <summary>
    /// XmlInclude registers both concrete subclasses so XmlSerializer can write and read the mixed
    /// GroupsAndClauses list.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(Clause))]
    [XmlInclude(typeof(Group))]
    public abstract class ExpressionEntry
    {
        /// <summary>
        /// Set only through the constructor and kept out of XML, since it points back up the tree.
        /// </summary>
        [XmlIgnore]
        public Group Parent
        {
            get; set;
        }
        /// <summary>
        /// These strings are exactly the ones ComparisonOperatorToString produces, so an item
        /// picked from either array maps back through ComparisonOperatorFromString; the date set
        /// leaves out "A..." and "RegEx".
        /// </summary>
        public static object[] DateComparisonOperators = new object[] { "=", ">", "<" };
        public static object[] StringComparisonOperators = new object[] { "=", "A...", "RegEx" };
        public LogicalOperator LogicalOperator
        {
            get; set;
        }
        /// <summary>
        /// Any other member, such as NONE, yields the localized error text rather than throwing.
        /// </summary>
        public static string ComparisonOperatorToString(ComparisonOperator oper)
        {
            switch (oper)
            {
                case ComparisonOperator.EQ:
                    return "=";
                case ComparisonOperator.SW:
                    return "A...";
                case ComparisonOperator.GT:
                    return ">";
                case ComparisonOperator.LT:
                    return "<";
                case ComparisonOperator.REG_EXP:
                    return "RegEx";
                default:
                    return Localizer.Error;
            }
        }

        /// <summary>
        /// Unknown, empty or null text falls to the default branch and yields NONE.
        /// </summary>
        public static ComparisonOperator ComparisonOperatorFromString(string oper)
        {
            switch (oper)
            {
                case "=":
                    return ComparisonOperator.EQ;
                case "A...":
                    return ComparisonOperator.SW;
                case ">":
                    return ComparisonOperator.GT;
                case "<":
                    return ComparisonOperator.LT;
                case "RegEx":
                    return ComparisonOperator.REG_EXP;
                default:
                    return ComparisonOperator.NONE;
            }
        }

        public ExpressionEntry(Group parent)
        {
            Parent = parent;
        }
        /// <summary>
        /// Underscores in the enum name become spaces; OR stays "OR".
        /// </summary>
        public static string LogicalOperatorToString(LogicalOperator oper)
        {
            return oper.ToString().Replace("_", " ");
        }
        public abstract string ToString(bool last);
    }

    [Serializable]
    public class Group : ExpressionEntry
    {
        /// <summary>
        /// Creates a parentless group with one clause per key of IndexingFieldsMap._map, skipping
        /// the five listed fields; every clause gets the same term, OR as its operator, and REG_EXP
        /// when re is true, otherwise EQ.
        /// </summary>
        public static Group SearchAllFieldsGroup(string term, bool re)
        {
            Group g = new Group();
            foreach (string field in IndexingFieldsMap._map.Keys)
                if (field != MessageIndexingFields.ANY
                    && field != IndexingFields.FILEPATH
                    && field != MessageIndexingFields.TYPE_MSG_VAL
                    && field != MessageIndexingFields.DELIVERYTIME
                    && field != MessageIndexingFields.SUBMITTIME)
            {
                Clause cl = new Clause(g);
                cl.ComparisonOperator = re? ComparisonOperator.REG_EXP : ComparisonOperator.EQ;
                cl.LogicalOperator = LogicalOperator.OR;
                cl.Field = field;
                cl.Value = term;
                g.AddClause(cl);
            }
            return g;
        }
        /// <summary>
        /// True both before the first Add call, while the list is still null, and after the list
        /// has been emptied.
        /// </summary>
        public bool IsEmpty
        {
            get { return GroupsAndClauses == null || !(GroupsAndClauses.Count > 0); }
        }
        public List<ExpressionEntry> GroupsAndClauses
        {
            get; set;
        }
        /// <summary>
        /// Creates the list on first use; the added group's Parent is not changed here and comes
        /// from its constructor.
        /// </summary>
        public void AddGroup(Group grp)
        {
            if (GroupsAndClauses == null)
                GroupsAndClauses = new List<ExpressionEntry>();
            GroupsAndClauses.Add(grp);
        }

        public Group(Group parent) : base(parent)
        {
        }
        public Group() : base(null)
        {
        }
        public void AddClause(Clause cls)
        {
            if (GroupsAndClauses == null)
                GroupsAndClauses = new List<ExpressionEntry>();
            GroupsAndClauses.Add(cls);
        }
        public override string ToString()
        {
            return ToString(true);
        }

        /// <summary>
        /// Trace: an outer group holding two empty child groups that have a Parent and the operator
        /// OR renders the first as "() OR" and the last as "()", giving "(() OR ())". A child group
        /// with a null Parent is always treated as last.
        /// </summary>
        public override string ToString(bool last)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("(");
            bool first = true;
            if (GroupsAndClauses != null)
            {
                foreach (ExpressionEntry gc in GroupsAndClauses)
                {
                    if (!first)
                        sb.Append(" ");
                    if (gc is Clause)
                        sb.Append((gc as Clause).ToString(GroupsAndClauses.IndexOf(gc) == GroupsAndClauses.Count - 1));
                    else
                        sb.Append((gc as Group).ToString(GroupsAndClauses.IndexOf(gc) == GroupsAndClauses.Count - 1 || (gc as Group).Parent == null));
                    first = false;
                }
            }
            sb.Append(")");
            // Only a non-last node writes its own operator after the closing parenthesis.
            if (!last)
            {
                sb.Append(" ");
                sb.Append(LogicalOperatorToString(this.LogicalOperator));
            }
            return sb.ToString();
        }
    }
}
