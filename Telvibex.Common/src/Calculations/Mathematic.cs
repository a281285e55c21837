namespace Telvibex.Common.Calculations
{
    /// <summary>
    /// Number helpers of the program.
    /// </summary>
    public static class Mathematic
    {
        /// <summary>
        /// Rounds value down to a whole multiple of step, e.g. 5234 with 100 gives 5200 (the
        /// caller shows it as "more than … products").
        /// </summary>
        public static int Round(int value, int step)
        {
            return value / step * step;
        }
    }
}
