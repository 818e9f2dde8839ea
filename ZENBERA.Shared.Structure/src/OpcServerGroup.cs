/*
 * A server group holding the connection settings for one OPC server: update rate, host, ProgId and
 * CLSID, which default to 1000, "localhost", empty and Guid.Empty. CopyTo copies these after the
 * base has copied the Name. GetOpcServerGroups lists this group ahead of any server groups nested
 * below it.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace ZENBERA.Shared.Structure
{
    [JsonObject(MemberSerialization.OptIn)]
    public sealed class OpcServerGroup : DAServerGroup
    {
        #region Properties
        [JsonProperty]
        public int UpdateRate
        {
            get; set;
        }
        [JsonProperty]
        public string Host
        {
            get; set;
        }
        [JsonProperty]
        public string ProgId
        {
            get; set;
        }
        [JsonProperty]
        public Guid CLSID
        {
            get; set;
        }
        #endregion

        #region Constructors
        public OpcServerGroup()
        {
            UpdateRate = 1000;
            Host = "localhost";
            ProgId = string.Empty;
            CLSID = Guid.Empty;
        }
        #endregion

        #region Public Methods
        public override DAGroup Copy()
        {
            var copy = new OpcServerGroup();
            Copy(copy);
            return copy;
        }
        public override void CopyTo(DAGroup group)
        {
            base.CopyTo(group);
            // Only a target of the same type receives the connection settings.
            if (group is OpcServerGroup opcGroup)
            {
                opcGroup.UpdateRate = UpdateRate;
                opcGroup.Host = Host;
                opcGroup.ProgId = ProgId;
                opcGroup.CLSID = CLSID;
            }   
        }
        public override List<OpcServerGroup> GetOpcServerGroups()
        {
            // Example: server group S holding server group T, which holds U, yields [S, T, U];
            // plain groups in between are walked but not listed.
            var result = new List<OpcServerGroup> { this };
            foreach (var entry in Groups)
                result.AddRange(entry.GetOpcServerGroups());
            return result;
        }
        #endregion
    }

}
