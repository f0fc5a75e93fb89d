using System;
using System.Collections.Generic;
using System.Linq;


namespace DALSALIN.MAUI.Utilities
{
    /// <summary>
    /// Extension Methods to our application.
    /// </summary>
    public static class ExtensionMethods
    {
        /// <summary>
        /// Checks the passed list if not null and count not zero.
        /// </summary>
        public static bool IsNotNullAndCountNotZero<T>(this List<T> list)
        {
            // The null test must come first: Count() on a null list throws.
            return list != null && list.Count() > 0;
        }

        /// <summary>
        /// Checks the passed list if null or zero count.
        /// </summary>
        public static bool IsNullOrCountZero<T>(this List<T> list)
        {
            // A null list counts as empty, returning true.
            return list == null || list.Count() == 0;
        }
    }

}
