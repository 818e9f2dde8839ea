using System;

namespace Shared.Util
{
    public static class TypeUtils
    {
        /// <summary>
        /// Every TypeCode but Empty is named after its System type, e.g. Int32 gives System.Int32.
        /// </summary>
        public static Type GetTypeFromTypeCode(TypeCode typeCode)
        {
            return typeCode == TypeCode.Empty ? null : Type.GetType("System." + typeCode);
        }
    }
}
