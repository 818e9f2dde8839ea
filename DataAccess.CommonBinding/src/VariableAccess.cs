/*
 * Flags for variable access, where ReadWrite (3) equals Read | Write.
 */
using System;

namespace DataAccess.CommonBinding
{
    [Flags]
    public enum VariableAccess
    {
        None = 0,
        Read = 1,
        Write = 2,
        ReadWrite = 3
    }
}
