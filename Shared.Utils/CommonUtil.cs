using System;

namespace Shared.Utils
{
    public static class CommonUtil
    {
        /// <summary>
        /// Whether two read values count as the same: both null, numbers (of any numeric type) that
        /// are close, or equal values of one type.
        /// </summary>
        public static bool AreClose(IComparable value1, IComparable value2)
        {
            if (value1 == null || value2 == null)
            {
                return value1 == null && value2 == null;
            }
            if (IsNumber(value1) && IsNumber(value2))
            {
                return DoubleUtil.AreClose(Convert.ToDouble(value1), Convert.ToDouble(value2));
            }
            return value1.GetType() == value2.GetType() && value1.CompareTo(value2) == 0;
        }

        private static bool IsNumber(IComparable value)
        {
            TypeCode typeCode = Type.GetTypeCode(value.GetType());
            return typeCode >= TypeCode.SByte && typeCode <= TypeCode.Decimal;
        }
    }
}
