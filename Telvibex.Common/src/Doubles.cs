using System;

namespace Telvibex.Common
{
    /// <summary>
    /// Helper for comparing double values.
    /// </summary>
    public abstract class Doubles
    {
        /// <summary>
        /// Determines whether two nullable doubles are equal within the given tolerance.
        /// </summary>
        /// <param name="a">The first value.</param>
        /// <param name="b">The second value.</param>
        /// <param name="tolerance">The tolerance.</param>
        /// <returns></returns>
        public static bool AreDoublesEqual(double? a, double? b, double tolerance)
        {
            if (a == null && b == null)
            {
                return true;
            }

            if (a == null || b == null)
            {
                return false;
            }

            return Math.Abs(a.Value - b.Value) < tolerance;
        }
    }
}
