/*
 * Group variant carrying an update rate, which the constructor sets to 1000. Copying uses the
 * DAGroup path, where this CopyTo override carries the name and the rate before the children are
 * copied.
 */
using ZENBERA.Shared.CustomAttributes;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace ZENBERA.Shared.Structure
{
    [JsonObject(MemberSerialization.OptIn)]
    public sealed class DAAgentGroup : DAGroup
    {
        [JsonProperty]
        [AgentProperty("updateRate", 1000, ShowIn = Visible.PropertyGrid)]
        public  int UpdateRate { get; set; }


        public DAAgentGroup()
        {
           
            UpdateRate = 1000;
        }

        public override DAGroup Copy()
        {
            var other = new DAAgentGroup();
            this.Copy(other);
            return other;
        }

        public override void CopyTo(DAGroup group)
        {
            base.CopyTo(group);
            // The rate is copied only when the target is itself a DAAgentGroup; any other group
            // receives just the name from the base.
            if (group is DAAgentGroup other)
            { 
                other.UpdateRate = this.UpdateRate;
            }
        }
    }
}
