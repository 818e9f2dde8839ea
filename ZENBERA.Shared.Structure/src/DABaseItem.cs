/*
 * Root of the serialized configuration tree: every node gets a Name written to JSON and one static
 * known-types binder, which KnownTypes returns so that all instances share it. Subclasses override
 * GetAllItems and SetSource; the base versions return an empty list and do nothing.
 */
using ZENBERA.Shared.KnownTypesBinder;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace ZENBERA.Shared.Structure
{
    [JsonObject(MemberSerialization.OptIn)]
    public abstract class DABaseItem : IDaSerializationBinder
    {
        #region Static Properties
        public static JsonKnownTypesBinder SharedKnownTypes
        {
            get;
        }
        #endregion

        #region Properties
        public JsonKnownTypesBinder KnownTypes
        {
            get
            {
                return SharedKnownTypes;
            }
        }
        #endregion

        #region Static Members
        /// <summary>
        /// Runs once, before the type is first used, so a subclass static constructor that touches
        /// SharedKnownTypes finds the binder already built.
        /// </summary>
        static DABaseItem()
        {
            SharedKnownTypes = new JsonKnownTypesBinder();
            SharedKnownTypes.SettingKnownTypes(typeof(DABaseItem), "DaStructure");
        }
        #endregion

        #region Properties
        [JsonProperty]
        public string Name
        {
            get; set;
        }
        #endregion 

        #region Public Methods
        public virtual List<DABaseItem> GetAllItems()
        {
            return new List<DABaseItem>();
        }
        public virtual void SetSource(string source)
        {

        }
        #endregion
    }
}
