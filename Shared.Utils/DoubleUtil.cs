using System;

namespace Shared.Utils
{
    public static class DoubleUtil
    {
        /// <summary>
        /// Relative tolerance, a few units of the last place: values that went through different
        /// arithmetic still compare equal.
        /// </summary>
        private const double Tolerance = 1e-14;

        public static bool AreClose(double value1, double value2)
        {
            if (value1 == value2)
            {
                return true;
            }
            double tolerance = (Math.Abs(value1) + Math.Abs(value2) + 10.0) * Tolerance;
            return Math.Abs(value1 - value2) < tolerance;
        }
    }
}
