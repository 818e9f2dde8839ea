/*
 * A group with an UpdateRate setting that defaults to 1000 until JSON or CopyTo sets another
 * value; Copy keeps the subtype, so the rate survives copying.
 */
using Newtonsoft.Json;

namespace ZENBERA.Shared.Structure
{
    [JsonObject(MemberSerialization.OptIn)]
    public sealed class DAAgentGroup : DAGroup
    {
        #region Properties
        [JsonProperty]
        public int UpdateRate
        {
            get; set;
        }
        #endregion

        #region Constructors
        public DAAgentGroup()
        {
            UpdateRate = 1000;
        }
        #endregion

        #region Public Methods
        public override DAGroup Copy()
        {
            var copy = new DAAgentGroup();
            Copy(copy);
            return copy;
        }
        public override void CopyTo(DAGroup group)
        {
            base.CopyTo(group);
            // A target of another group type receives only the Name from the base.
            if (group is DAAgentGroup agentGroup)
            {
                agentGroup.UpdateRate = UpdateRate;
            }
        }
        #endregion
    }
}
