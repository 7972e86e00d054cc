using NORNERIO.Utility;
using System;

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
    }
}
