using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Shared.Format
{
    /// <summary>
    /// Умовні позначення завертання дробової частини
    /// </summary>
    [Serializable]
    public enum NumberDecimalSeparators
    {
        /// <summary>
        /// Роздільник дробової частини - точка
        /// </summary>
        [Description(".")]
        [EnumMember]
        Dot,

        /// <summary>
        /// Роздільник дробової частини - кома
        /// </summary>
        [Description(",")]
        [EnumMember]
        Comma,

        // Other names callers give the dot separator.
        [Description(".")]
        Period = Dot,

        [Description(".")]
        Point = Dot,

        [Description(".")]
        DefinedByInterface = Dot
    }
}
