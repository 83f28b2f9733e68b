/*
 * Sequence helpers: the value below a target that lies nearest to it, and treating a null sequence
 * as empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public static class IEnumerableExtension
{
    public static int NearestLess( this IEnumerable<int> self, int target )
    {
        // Keeps values under target, then keeps whichever is closest, the earlier one on ties; for
        // {1,4,7} and 6 that is 4. Aggregate without a seed throws on an empty result.
        return self.Where( c => c < target ).Aggregate( ( min, c ) => Math.Abs( target - c ) < Math.Abs( target - min ) ? c : min );
    }

    public static IEnumerable<T> OrEmptyIfNull<T>( this IEnumerable<T> collection )
    {
        return collection == null ? Enumerable.Empty<T>() : collection;
    }
}
