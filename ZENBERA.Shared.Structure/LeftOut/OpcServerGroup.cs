/*
 * Server group with OPC connection settings: update rate, host, ProgId and CLSID, which default to
 * 1000, localhost, an empty string and an empty Guid. Copy follows the DAGroup path, where this
 * CopyTo adds the four settings after the base sets the name.
 */
using ZENBERA.Shared.CustomAttributes;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace ZENBERA.Shared.Structure
{
    [JsonObject(MemberSerialization.OptIn)]
    public sealed class OpcServerGroup : DAServerGroup
    {       
        [JsonProperty]
        [OpcProperty("updateRateOPC", 1000, ShowIn = Visible.PropertyGrid)]
        public int UpdateRate { get; set; }
        [JsonProperty]
        [OpcProperty("host", "localhost", ShowIn = Visible.PropertyGrid)]
        public string Host { get; set; }
        [JsonProperty]
        [OpcProperty("progId")]
        public string ProgId { get; set; }
        [JsonProperty]
        [OpcProperty("clsId")]
        public Guid CLSID { get; set; }
       

        public OpcServerGroup()
        {
          
            UpdateRate = 1000;
            Host = "localhost";
            ProgId = string.Empty;
            CLSID = Guid.Empty;
        }

        public override DAGroup Copy()
        {
            var other = new OpcServerGroup();
            this.Copy(other);
            return other;
        }

        public override void CopyTo(DAGroup group)
        {
            base.CopyTo(group);
            // The settings are copied only into another OpcServerGroup; any other target gets only
            // the name.
            if (group is OpcServerGroup other)
            {
                other.UpdateRate = this.UpdateRate;
                other.Host = this.Host;
                other.ProgId = this.ProgId;
                other.CLSID = this.CLSID;
            }
        }        
    }
}
