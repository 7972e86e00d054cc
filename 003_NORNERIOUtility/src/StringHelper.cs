/*
 * Static string helpers that cut a string at the first or last occurrence of a marker, and that
 * join ints or strings with a delimiter. The cutting methods find an index with IndexOf or
 * LastIndexOf and then call Remove or Substring around it. Several of them return the input
 * unchanged when there is no match, while RemoveFirstChar and ClipToFirstString pass the -1 index
 * on to Remove and so throw. Each join method prefixes every item with the delimiter in one
 * StringBuilder, then either keeps or strips the leading delimiter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace NORNERIO.Utility
{
    public static class StringHelper
    {
        /// <summary>
        /// Removes the last occurrence of backDownTo and everything after it: ("a.b.c", ".") finds
        /// index 3, so lenBackDown is 5 - 3 = 2 and the result is "a.b". With no match the input is
        /// returned as is.
        /// </summary>
        public static string Chop(string sourceString, string backDownTo)
        {
            int readPosition = sourceString.LastIndexOf(backDownTo);
            if (readPosition == -1)
            {
                return sourceString;
            }
            int lenBackDown = 0;
            // A match at index 0 leaves lenBackDown at 0, so Remove deletes nothing and the whole
            // string comes back.
            if (readPosition > 0)
            {
                lenBackDown = sourceString.Length - readPosition;
            }
             string transformString = sourceString;
            if (sourceString.Length > (lenBackDown - 1))
            {
                transformString = transformString.Remove(readPosition, lenBackDown);
            }
            return transformString;
        }

        /// <summary>
        /// Drops everything up to and including the last removeUpTo: ("a/b/c", '/') gives
        /// readposition 4 and returns "c". No match makes readposition 0, and a match in the final
        /// position makes it equal Length; both leave the string unchanged.
        /// </summary>
        public static string ClipToLast(string sourceString, char removeUpTo)
        {
            var readposition = sourceString.LastIndexOf(removeUpTo) + 1;
            var transformString = sourceString;
            if (sourceString.Length > readposition && readposition > 0)
            {
                transformString = transformString.Remove(0, readposition);
            }
            return transformString;
        }

        /// <summary>
        /// Drops as many leading characters as removeUpTo has, without checking that the string
        /// starts with it; ("prefix.x", "prefix.") gives "x". A removeUpTo longer than the source
        /// makes Substring throw ArgumentOutOfRangeException.
        /// </summary>
        public static string RemoveFirst(string sourceString, string removeUpTo)
        {
            return sourceString.Substring(removeUpTo.Length);
        }

        /// <summary>
        /// Deletes the characters before the first match but keeps the match itself: ("ab:cd", ":")
        /// gives ":cd". With no match IndexOf returns -1 and Remove throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static string RemoveFirstChar(string sourceString, string removeUpTo)
        {
            return sourceString.Remove(0, sourceString.IndexOf(removeUpTo));
        }
        /// <summary>
        /// Removes up to and including the last match, so ("a::b", "::") gives "b". Returns the
        /// string unchanged when there is no match or the match ends it.
        /// </summary>
        public static string ClipToLastString(string sourceString, string removeUpTo)
        {
            var matchposition = sourceString.LastIndexOf(removeUpTo);
            // On no match readposition is removeUpTo.Length - 1, which can be a valid index, so
            // the matchposition >= 0 test below is what keeps the string unchanged.
            var readposition = matchposition + removeUpTo.Length;
            var transformString = sourceString;
            if (sourceString.Length > readposition && matchposition >= 0)
            {
                transformString = transformString.Remove(0, readposition);
            }
            return transformString;
        }

        /// <summary>
        /// Keeps only what precedes the first match: ("a::b::c", "::") gives "a". A missing match
        /// throws, as in RemoveFirstChar.
        /// </summary>
        public static string ClipToFirstString(string sourceString, string removeDownFrom)
        {
            return sourceString.Remove(sourceString.IndexOf(removeDownFrom), sourceString.Length - sourceString.IndexOf(removeDownFrom));
        }


        /// <summary>
        /// Every number is preceded by the delimiter, so (",", 1, 2) gives ",1,2", and no numbers
        /// give an empty string.
        /// </summary>
        public static string GetJoinedStringDelimFirst(string delimitor, params int[] Params)
        {
            var stringParams = Params.Select(i => i.ToString());
            return stringParams.Aggregate(new StringBuilder(),
                (current, next) => current.Append(delimitor + next.ToString()),
                sb => sb.ToString());
        }


        /// <summary>
        /// Builds like GetJoinedStringDelimFirst and then cuts the leading delimiter: (",", 1, 2)
        /// goes from ",1,2" to "1,2". A builder no longer than the delimiter, as with no numbers,
        /// yields an empty string.
        /// </summary>
        public static string GetJoinedString(string delimitor, params int[] Params)
        {
            var stringParams = Params.Select(i => i.ToString());
            return stringParams.Aggregate(new StringBuilder(),
                (current, next) => current.Append(delimitor + next.ToString()),
                sb => sb.Length > delimitor.Length ? sb.Remove(0,delimitor.Length).ToString() : "");
        }

        /// <summary>
        /// String version of the same join; (",", "a", "") builds ",a," and returns "a,". A lone
        /// empty item, ("-", ""), builds only "-" and so returns an empty string.
        /// </summary>
        public static string GetJoinedString(string delimitor, params string[] Params)
        {
            return Params.Aggregate(new StringBuilder(),
                (current, next) => current.Append(delimitor + next.ToString()),
                sb => sb.Length > delimitor.Length ? sb.Remove(0, delimitor.Length).ToString() : "");
        }
    }
}
