/*
 * Group subtype whose Copy override keeps copies and copied children as DAServerGroup. Its
 * name-keyed dictionary starts empty, is not marked for JSON and is not carried over by Copy.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace ZENBERA.Shared.Structure
{
    [JsonObject(MemberSerialization.OptIn)]
    public class DAServerGroup:DAGroup
    {      
        public Dictionary<string, DAServerGroup> GroupsDictionary { get; private set; } = new Dictionary<string, DAServerGroup>();

        public DAServerGroup() : base()
        {
          
        }

        public override DAGroup Copy()
        {
            var other = new DAServerGroup();
            this.Copy(other);
            return other;
        }
    }
}
