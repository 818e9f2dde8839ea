/*
 * Horizontal alignment choices, marked for data-contract serialization. Center has value 0, so it
 * is the default.
 */
using System;
using System.Runtime.Serialization;

namespace Shared.Pdf.Content.Components.Enums
{
    [DataContract]
    [Serializable]
    public enum HorizontalAlignment
    {
        [EnumMember]
        Center = 0,

        [EnumMember]
        Justify,

        [EnumMember]
        Left,

        [EnumMember]
        Right
    }
}
