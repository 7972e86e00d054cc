using NORNERIO.Utility;
using System;
using System.Text.RegularExpressions;

namespace NORNERIO.IO.Replace.Sql.SqlReplaceExt
{
    public static class SqlReplaceExt
    {
        /// <summary>
        /// Strips square brackets, then clips the name at the last dot via StringHelper, so a
        /// schema-qualified name is reduced to its last part.
        /// </summary>
        public static string ReplaceBracketAndDot(this string obj)
        {
            return StringHelper.ClipToLastString(obj.Replace("[", "").Replace("]", ""), ".");
        }

        /// <summary>
        /// Every CREATE word on the line, in any case, becomes ALTER; a name that only contains
        /// CREATE, such as CreatedItems, is left as is.
        /// </summary>
        public static string ReplaceCreateWithAlter(this string line)
        {
            return Regex.Replace(line, @"\bCREATE\b", "ALTER", RegexOptions.IgnoreCase);
        }
    }
}
