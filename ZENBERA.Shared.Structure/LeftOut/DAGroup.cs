/*
 * Tree node holding child groups and items, with a deep copy and a flattening of every item
 * beneath it. Copy creates an empty node of the runtime type, and CopyTo fills its scalar fields.
 * Each child is then copied through its own Copy override, so subclasses keep their types.
 */
using ZENBERA.Shared.CustomAttributes;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace ZENBERA.Shared.Structure
{
    [JsonObject(MemberSerialization.OptIn)]
    public class DAGroup : DABaseItem
    {
        [JsonProperty]
        public List<DAGroup> Groups
        {
            get;
            private set;
        }

        [JsonProperty]
        public List<DAItem> Items
        {
            get;
            private set;
        }

        public DAGroup()
        {
            Groups = new List<DAGroup>();
            Items = new List<DAItem>();
        }

        public virtual DAGroup Copy()
        {
            var copy = new DAGroup();
            this.Copy(copy);
            return copy;
        }

        /// <summary>
        /// Children are appended to whatever the target already holds, so each Copy override passes
        /// in a newly created node.
        /// </summary>
        protected void Copy(DAGroup copy)
        {
            CopyTo(copy);
            foreach (var childGroup in this.Groups)
            {
                copy.Groups.Add(childGroup.Copy());
            }
            foreach (var childItem in this.Items)
            {
                copy.Items.Add(childItem.Copy());
            }
        }

        public virtual void CopyTo(DAGroup group)
        {
            group.Name = this.Name;
        }

        /// <summary>
        /// Returns only DAItem leaves and never groups: subgroup items come first, depth-first,
        /// then this group's own. A group whose subgroup holds b and which itself holds a yields
        /// [b, a].
        /// </summary>
        public override List<DABaseItem> GetAllItems()
        {
            var allItems = new List<DABaseItem>();
            foreach (var item in this.Groups)
            {
                allItems.AddRange(item.GetAllItems());
            }
            foreach (var item in this.Items)
            {
                allItems.Add(item);
            }
            return allItems;
        }
    }
}
