/*
 * Picks a random element from a sequence, and applies a query filter only when a flag is set.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Linq.Expressions;

public static class LinqExtensions
{
    public static T RandomAt<T>( this IEnumerable<T> self )
    {
        // Integer Random.Range excludes its maximum, so the skipped count runs from 0 to Count-1.
        return self.Skip( UnityEngine.Random.Range( 0, self.Count() ) ).FirstOrDefault();
    }

    public static IQueryable<T> WhereIf<T>( this IQueryable<T> self, bool condition, Expression<Func<T, bool>> predicate )
    {
        return condition ? self.Where( predicate ) : self;
    }
}
