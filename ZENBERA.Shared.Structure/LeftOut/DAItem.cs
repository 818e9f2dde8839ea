/*
 * Leaf variable with a serialized Id and value, plus a static registry that hands out Ids and maps
 * them back to items. Until InitIdService runs, MaxId is null, so new items get Id 0 and are not
 * registered. InitIdService sets MaxId from the loaded items, numbers the zero ones and registers
 * all of them. After that, each constructor takes the next Id and registers itself.
 */
using ZENBERA.Shared.CustomAttributes;
using ZENBERA.Shared.Data;
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace ZENBERA.Shared.Structure
{
    [JsonObject(MemberSerialization.OptIn)]
    public class DAItem : DABaseItem
    {
        public static uint? MaxId { get; private set; }
        private static ConcurrentDictionary<uint, DAItem> _variablesById;

        [JsonProperty]
        public uint Id { get; private set; }
        [JsonProperty]
        public DABaseValue Value { get; set; }

        static DAItem()
        {
            SharedKnownTypes.SettingKnownTypes(typeof(DABaseValue), "DaData");

            MaxId = null;
            _variablesById = new ConcurrentDictionary<uint, DAItem>();
        }

        public DAItem()
        {
            this.Value = new DaStringValue(string.Empty, DateTime.Now, "0");
            this.Id = GetNextId();
            if (this.Id != 0)
            {
                DAItem.AddVariable(this);
            }
        }

        public virtual DAItem Copy()
        {
            var copy = new DAItem();
            this.CopyTo(copy);
            return copy;
        }

        public virtual void CopyTo(DAItem other)
        {
            other.Name = this.Name;
            other.Value = this.Value?.Copy();
            // A copy built after InitIdService already has its own new Id and keeps it; only an
            // unnumbered copy inherits the source's Id.
            if (other.Id == 0)
            {
                other.Id = this.Id;
            }
        }

        public SimpleValue ToSimple() => new SimpleValue(this.Id, this.Value);

        public override void SetSource(string source) => this.Value.SetSource(source);

        public virtual void SetValueRequest(SimpleValue requestValue)
        {
            this.Value.SetValue(requestValue);
        }

        public static void InitIdService(IEnumerable<DABaseItem> allBaseItems)
        {
            var allVariables = allBaseItems.OfType<DAItem>();
            if (allVariables.Any())
            {
                // Loaded Ids 3, 0 and 7 give MaxId 7; the zero item then becomes 8.
                MaxId = allVariables.Max(x => x.Id);
            }
            else
            {
                MaxId = 0;
            }

            foreach (var item in allVariables)
            {
                if (item.Id == 0)
                {
                    item.Id = DAItem.GetNextId();
                }
                // AddVariable skips an item whose Id is already registered, so the first one
                // registered keeps that Id.
                DAItem.AddVariable(item);
            }
        }

        private static uint GetNextId()
        {
            if (DAItem.MaxId.HasValue)
            {
                // Increments before returning, so with MaxId 7 this returns 8 and leaves MaxId at
                // 8.
                DAItem.MaxId += 1u;
                return DAItem.MaxId.Value;
            }
            else
            {
                return 0;
            }
        }

        public static void AddVariable(DAItem variable)
        {
            if (variable !=null && !_variablesById.ContainsKey(variable.Id))
            {
                _variablesById.TryAdd(variable.Id, variable);
            }
        }

        public static void RemoveVariable(DAItem variable)
        {
            // Removes whatever is stored under the item's Id, which may be a different instance
            // with the same Id.
            if (variable != null && _variablesById.ContainsKey(variable.Id))
            {
                _variablesById.TryRemove(variable.Id, out DAItem unused);
            }
        }

        public static DAItem GetVariable(uint id)
        {
            DAItem variable = null;

            if (_variablesById.ContainsKey(id))
            {
                _variablesById.TryGetValue(id, out variable);
            }

            return variable;
        }

        /// <summary>
        /// Empties the lookup only; MaxId is kept, so later Ids continue from it.
        /// </summary>
        public static void Clear()
        {
            _variablesById.Clear();
        }
    }
}
