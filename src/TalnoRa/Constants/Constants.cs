/*
 * Formats coin amounts as whole numbers with culture group separators, e.g. 1234.6 → 1,235.
 */
using Bribedex.Math;

namespace TalnoRa.Constants
{
    public abstract class Constants
    {
        protected Constants() { }

        public static string FormattedCoins(float f)
        {
            return f.ToString("N0");
        }
    }
}
