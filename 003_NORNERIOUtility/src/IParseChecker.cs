using System;

namespace NORNERIO.Utility
{
    /// <summary>
    /// Tells whether a string parses as T, and gives the parsed value.
    /// </summary>
    public interface IParseChecker<T>
    {
        Tuple<Boolean, T> CanBeParsed(String test);
    }
}
