/*
 * Stacking direction, data-contract serializable, with Vertical as the zero default.
 */
using System;
using System.Runtime.Serialization;

namespace Shared.Pdf.Content.Components.Enums
{
    [DataContract]
    [Serializable]
    public enum StackPanelOrientation
    {
        [EnumMember]
        Vertical = 0,

        [EnumMember]
        Horizontal
    }
}
