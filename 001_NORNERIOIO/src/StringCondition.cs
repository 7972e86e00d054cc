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

        public IndexOfCondition(string condition) : this(condition, StringComparison.OrdinalIgnoreCase)
        {

        }


        public IndexOfCondition(string condition, StringComparison comparision)
        {
            this.Condition = condition;
            _comparision = comparision;
        }


        public string RemoveConditionFrom(string line)
        {
            return RemoveConditionFrom(line, 0);
        }

        public string AddBefore(string line, string before)
        {
            return before + line;
        }

        public string RemoveConditionFrom(string line, int startIndex)
        {
            // The count is index + length, so with startIndex 0 everything up to and including the
            // first occurrence is removed. For example, "ab--cd" with "--" gives "cd". This lookup
            // is ordinal and case-sensitive.
            return line.Remove(startIndex, line.IndexOf(this.Condition) + this.Condition.Length);
        }

        public override bool IsConditionTrue(string line)
        {
            // Ignores case by default (OrdinalIgnoreCase) through the one-argument constructor.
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
            // Lines made only of whitespace count as empty.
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
