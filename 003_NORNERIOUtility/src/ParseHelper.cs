/*
 * Wraps an IParseChecker<T> given at construction and forwards each CanBeParsed call to it,
 * returning the checker's tuple unchanged.
 */
using System;

namespace NORNERIO.Utility
{
    public class ParseHelper<T>
    {
        private IParseChecker<T> _parseChecker;

        public ParseHelper(IParseChecker<T> parseChecker)
        {
            _parseChecker = parseChecker;
        }

        public Tuple<Boolean, T> CanBeParsed(String test)
        {
            return _parseChecker.CanBeParsed(test);
        }
        
    }
}
