/*
 * A container node whose nested groups and variables are both written to JSON. Copy builds a node
 * of the same runtime type, lets the virtual CopyTo fill in its settings, and then copies every
 * child through the child's own Copy override. GetAllItems and GetOpcServerGroups walk the tree
 * depth first.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace ZENBERA.Shared.Structure
{
    [JsonObject(MemberSerialization.OptIn)]
    public class DAGroup : DABaseItem
    {
        #region Properties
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
        #endregion 

        #region Constructors 
        public DAGroup()
        {
            Groups = new List<DAGroup>();
            Items = new List<DAItem>();
        }
        #endregion

        #region Public Methods
        public virtual DAGroup Copy()
        {
            var copy = new DAGroup();
            Copy(copy);
            return copy;
        }
        /// <summary>
        /// CopyTo is virtual, so a subclass's settings reach the copy before the children are
        /// added; item copies come from DAItem.Copy and may receive new ids.
        /// </summary>
        protected void Copy(DAGroup copy)
        {
            CopyTo(copy);

            foreach (var entry in Groups)
                copy.Groups.Add(entry.Copy());

            foreach (var entry in Items)
                copy.Items.Add(entry.Copy());
        }
        public virtual void CopyTo(DAGroup group)
        {
            group.Name = Name;
        }
        /// <summary>
        /// Only variables are returned, with child groups' variables ahead of this group's own:
        /// group A holding item a1 and subgroup B with b1 yields [b1, a1].
        /// </summary>
        public override List<DABaseItem> GetAllItems()
        {
            var result = new List<DABaseItem>();
            foreach (var entry in Groups)
                result.AddRange(entry.GetAllItems());
            foreach (var entry in Items)
                result.Add(entry);
            return result;
        }
        public virtual List<OpcServerGroup> GetOpcServerGroups()
        {
            var result = new List<OpcServerGroup>();
            foreach (var entry in Groups)
                result.AddRange(entry.GetOpcServerGroups());
            return result;
        }
        #endregion
    }
}
