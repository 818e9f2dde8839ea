/*
 * Root of the structure tree: every item and group has a name, and all instances share one JSON
 * known-types binder built once in the static constructor.
 */
using ZENBERA.Shared.CustomAttributes;
using ZENBERA.Shared.KnownTypesBinder;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace ZENBERA.Shared.Structure
{
    [JsonObject(MemberSerialization.OptIn)]
    public abstract class DABaseItem : IDaSerializationBinder
    {
        [JsonProperty]
        public string Name { get; set; }

        public static JsonKnownTypesBinder SharedKnownTypes { get; }
        public JsonKnownTypesBinder KnownTypes => SharedKnownTypes;

        /// <summary>
        /// Default for leaves is an empty list; DAGroup overrides it to gather the items beneath
        /// it.
        /// </summary>
        public virtual List<DABaseItem> GetAllItems()
        {
            return new List<DABaseItem>();
        }

        static DABaseItem()
        {
            SharedKnownTypes = new JsonKnownTypesBinder();
            SharedKnownTypes.SettingKnownTypes(typeof(DABaseItem), "DaStructure");
        }

        /// <summary>
        /// Does nothing by default; DAItem forwards the source to its value.
        /// </summary>
        public virtual void SetSource(string source)
        {
            
        }
    }
}
