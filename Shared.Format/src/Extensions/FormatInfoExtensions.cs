/*
 * Turns a NumberDecimalSeparators value into a number format whose decimal separator is the
 * GetDescription text for that value.
 */
using System.Globalization;
using Shared.Reflection.Helpers;

namespace Shared.Format.Extensions
{
    public static class FormatInfoExtensions
    {
        public static NumberFormatInfo GetNumberFormatInfo(this NumberDecimalSeparators separator)
        {
            // The other settings keep the culture-independent defaults of a new instance.
            return new NumberFormatInfo()
            {
                NumberDecimalSeparator = separator.GetDescription()
            };
        }
    }
}
