/*
 * DAItem subtype whose Copy override makes copies stay OpcItem, including copies made during group
 * copies; Id and registration come from the DAItem constructor.
 */
using ZENBERA.Shared.CustomAttributes;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;


namespace ZENBERA.Shared.Structure
{
    [JsonObject(MemberSerialization.OptIn)]
    public sealed class OpcItem : DAItem
    {
        public OpcItem()
        {

        }

        public override DAItem Copy()
        {
            var other = new OpcItem();
            this.CopyTo(other);
            return other;
        }
    }
}
