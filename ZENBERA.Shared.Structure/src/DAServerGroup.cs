/*
 * A group type for server connections whose Copy keeps the subtype and copies the name and
 * children. GroupsDictionary has no JsonProperty, so opt-in serialization never saves it, and a
 * copy starts with it empty.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace ZENBERA.Shared.Structure
{
    [JsonObject(MemberSerialization.OptIn)]
    public class DAServerGroup : DAGroup
    {
        #region Properties
        public Dictionary<string, DAServerGroup> GroupsDictionary
        {
            get; private set;
        } = new Dictionary<string, DAServerGroup>();
        #endregion

        #region Constructors
        #endregion

        #region Public Methods
        public override DAGroup Copy()
        {
            var copy = new DAServerGroup();
            Copy(copy);
            return copy;
        }   
        #endregion
    }

}
