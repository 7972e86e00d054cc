/*
 * Line tests that decide whether text is changed. IndexOfCondition matches a line that contains
 * its Condition text, and EmptyLineCondition matches blank lines. Change throws
 * NotSupportedException in every class here, and BeginLineCondition also throws from
 * IsConditionTrue.
 */
using System;
using System.Collections.Generic;

namespace NORNERIO.IO
{
    public abstract class LineCondition
    {
        public string BeforeString { get; set; }

        public string AfterString { get; set; }

        public abstract bool IsConditionTrue(string line);

        public abstract string Change(string content);
    }

    public abstract class StringCondition: LineCondition
    {
        public string Condition { get; protected set; }
    }

    public class IndexOfCondition : StringCondition
    {
        private StringComparison _comparision;

        /// <summary>
        /// Defaults to OrdinalIgnoreCase, so a condition "GO" matches "go".
        /// </summary>
        public IndexOfCondition(string condition) : this(condition, StringComparison.OrdinalIgnoreCase)
        {

        }


        public IndexOfCondition(string condition, StringComparison comparision)
        {
            this.Condition = condition;
            _comparision = comparision;
        }


        /// <summary>
        /// Starts at the beginning of the line, so everything up to and including the first
        /// occurrence is removed.
        /// </summary>
        public string RemoveConditionFrom(string line)
        {
            return RemoveConditionFrom(line, 0);
        }

        /// <summary>
        /// Plain concatenation; the line is not checked against Condition.
        /// </summary>
        public string AddBefore(string line, string before)
        {
            return before + line;
        }

        public string RemoveConditionFrom(string line, int startIndex)
        {
            // Removes from startIndex through the first occurrence at or after it, found with the
            // condition's comparison. For example, "ab--cd" with "--" gives "cd".
            int index = line.IndexOf(this.Condition, startIndex, _comparision);
            return line.Remove(startIndex, index - startIndex + this.Condition.Length);
        }

        /// <summary>
        /// Matches when Condition occurs anywhere in the line under the chosen comparison; an empty
        /// Condition matches every line.
        /// </summary>
        public override bool IsConditionTrue(string line)
        {
            return line.IndexOf(this.Condition, _comparision) > -1;
        }

        public override string Change(string line)
        {
            throw new NotSupportedException();
        }
    }


    public class EmptyLineCondition : LineCondition
    {
        public override bool IsConditionTrue(string line)
        {
            // Trim removes spaces, tabs and line breaks, so any line made only of these counts as
            // empty.
            return line.Trim() == string.Empty || line.Trim() == Environment.NewLine;
        }

        public override string Change(string line)
        {
            throw new NotSupportedException();
        }
    }


    public class BeginLineCondition : LineCondition
    {
        private readonly string _beforeComment;

        public BeginLineCondition()
        {

        }
        public override bool IsConditionTrue(string line)
        {
            throw new NotSupportedException();
        }

        public override string Change(string line)
        {
            throw new NotSupportedException();
        }
    }
}
