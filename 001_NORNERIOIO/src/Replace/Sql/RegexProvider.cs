using System.Text.RegularExpressions;

namespace NORNERIO.IO.Replace.Sql
{
    public static class RegexProvider
    {
        public static Regex GetSqlObjectNameRegex()
        {
            // The match is the object name after a create, alter or drop keyword, an object kind
            // and one whitespace character; it stops before a '(', an '@', an AS word or the line's end,
            // and leaves out the whitespace before them.
            string pattern = @"(?<=\b(create|alter|drop)\s+(procedure|proc|table|trigger|view|function)\b\s)[^(@]+?(?=\s+AS\b|\s*[(@]|\s*$)";
            return new Regex(pattern, RegexOptions.IgnoreCase);
        }
    }
}
