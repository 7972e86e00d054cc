/*
 * Returns a new pair whose Item1 is newValue and whose Item2 is copied from self; the original
 * tuple is left unchanged.
 */
using System;

namespace NORNERIO.Utility.TupleExtensions
{
    public static class TupleExtensions
    {
        public static Tuple<T1, T2> WhereItem1Is<T1, T2>(this Tuple<T1, T2> self, T1 newValue)
        {
            return Tuple.Create(newValue, self.Item2);
        }
    }
}
