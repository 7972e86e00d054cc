using System.Text.RegularExpressions;

namespace NORNERIO.IO.Replace.Sql
{
    public static class RegexProvider
    {
        public static Regex GetSqlObjectNameRegex()
        {
            // The match is the object name after a create, alter or drop keyword, an object kind
            // and one whitespace character; it stops before any '(' or '@'.
            string regexExpB = @"(?<=\b(create|alter|drop)\s+(procedure|proc|table|trigger|view|function)\b\s)[^(@]*[^AS(@]";
            return new Regex(regexExpB, RegexOptions.IgnoreCase);
        }
    }
}
