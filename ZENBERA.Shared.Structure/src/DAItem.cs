/*
 * A variable node with a value, description and unit, plus a static registry that maps ids to
 * variables for the whole process. Ids come from a counter that stays unset until InitIdService
 * seeds it from a loaded tree. Before that, new variables get id 0 and are not registered. Adding,
 * removing and clearing raise static events, and ResponseVariables filters the registry by options
 * and source text into metadata.
 */
using ZENBERA.Shared.CustomEventArgs;
using ZENBERA.Shared.Data;
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace ZENBERA.Shared.Structure
{
    [JsonObject(MemberSerialization.OptIn)]
    public class DAItem : DABaseItem
    {
        #region Static Properties 
        /// <summary>
        /// Highest id handed out so far; null means InitIdService has not run yet.
        /// </summary>
        public static uint? MaxId
        {
            get;
            private set;
        }
        #endregion 

        #region Properties
        /// <summary>
        /// Newtonsoft uses the private setter because of JsonProperty, so loaded variables keep
        /// their stored ids.
        /// </summary>
        [JsonProperty]
        public uint Id
        {
            get;
            private set;
        }
        [JsonProperty]
        public DABaseValue Value
        {
            get; set;
        }
        [JsonProperty]
        public string Description
        {
            get; set;
        }
        [JsonProperty]
        public string EngUnit
        {
            get; set;
        }
        #endregion 

        #region Static Members
        private static ConcurrentDictionary<uint, DAItem> _variablesById;

        public static event EventHandler<DAItem> AddedVariableEvent;
        public static event EventHandler<DAItem> RemovedVariableEvent;
        public static event EventHandler<IEnumerable<DAItem>> ClearListVariablesEvent;

        static DAItem()
        {
            DABaseItem.SharedKnownTypes.SettingKnownTypes(typeof(DABaseValue), "DaData");

            MaxId = null;
            _variablesById = new ConcurrentDictionary<uint, DAItem>();
        }
        #endregion 

        #region Constructors
        public DAItem()
        {
            Value = new DaStringValue(string.Empty, DateTime.Now, "0");
            Id = GetNextId();
            if (Id != 0)
                AddVariable(this);
        }
        [OnDeserializing]
        private void OnDeserializingItem(StreamingContext context)
        {
            RemoveVariable(this);
        }
        [OnDeserialized]
        private void OnDeserializedItem(StreamingContext context)
        {
            if (MaxId != null && Id != 0)
                AddVariable(this);
        }
        #endregion 

        #region Public Methods 
        public virtual DAItem Copy()
        {
            var copy = new DAItem();
            CopyTo(copy);
            return copy;
        }
        /// <summary>
        /// The target keeps its own id unless that id is 0. A copy made after initialization
        /// therefore has its own fresh, registered id, while one made before takes this variable's
        /// id.
        /// </summary>
        public virtual void CopyTo(DAItem other)
        {
            other.Name = Name;
            other.Description = Description;
            other.EngUnit = EngUnit;
            other.Value = Value?.Copy();
            if (other.Id == 0)
                other.Id = Id;
        }
        public SimpleValue ToSimple()
        {
            return new SimpleValue(Id, Value);
        }
        public SimpleValueWithTypeCode ToSimpleWithTypeCode()
        {
            return new SimpleValueWithTypeCode(Id, Value);
        }
        public override void SetSource(string source)
        {
            Value.SetSource(source);
        }
        public virtual void SetValueRequest(SimpleValue requestValue)
        {
            Value.SetValue(requestValue);
        }

        #endregion

        #region Static Methods  
        /// <summary>
        /// Example: loaded ids 3, 0 and 7 set MaxId to 7, the variable with 0 gets 8, and all three
        /// are registered; an empty set starts MaxId at 0.
        /// </summary>
        public static void InitIdService(IEnumerable<DABaseItem> allBaseItems)
        {
            var allVariables = allBaseItems.OfType<DAItem>();
            
            MaxId = allVariables.Any() ? allVariables.Max(e => e.Id) : 0;

            foreach (var entry in allVariables)
            {
                if (entry.Id == 0)
                    entry.Id = GetNextId();

                AddVariable(entry);
            }
        }
        /// <summary>
        /// With MaxId 7 this stores and returns 8; with MaxId null it returns 0 and changes
        /// nothing.
        /// </summary>
        private static uint GetNextId()
        {
            if (MaxId != null)
            {
                MaxId += 1;
                return MaxId.Value;
            }
            return 0;
        }
        /// <summary>
        /// A null variable or an id already present is ignored and raises no event, so the first
        /// variable registered under an id keeps the slot.
        /// </summary>
        public static void AddVariable(DAItem variable)
        {
            if (variable != null && !_variablesById.ContainsKey(variable.Id))
            {
                _variablesById.TryAdd(variable.Id, variable);
                InvokeAddedVariableEvent(variable);
            }
        }
        public static void RemoveVariable(DAItem variable)
        {
            if (variable != null && _variablesById.ContainsKey(variable.Id))
            {
                _variablesById.TryRemove(variable.Id, out var _);
                InvokeRemovedVariableEvent(variable);
            }
        }
        public static DAItem GetVariable(uint id)
        {
            DAItem variable = null;
            if (_variablesById.ContainsKey(id))
                _variablesById.TryGetValue(id, out variable);

            return variable;
        }
        public static ValueMetadataCollection ResponseVariables(string request, string options)
        {
            // The options text parses case-insensitively; text that is not a VariableValueOptions
            // name yields an empty collection. HasFlag keeps the variables whose options contain
            // every requested flag.
            if (Enum.TryParse(options, true, out VariableValueOptions requestOptions))
            {
                var allVariables = _variablesById.Values.Where(variable => variable.Value.Options.HasFlag(requestOptions));

                // Null, empty or "*" returns every matching variable. Other text keeps those whose
                // Source contains it case-sensitively and whose value type code is not String.
                if (String.IsNullOrEmpty(request) || request == "*")
                    return new ValueMetadataCollection(allVariables);
                else
                    return new ValueMetadataCollection(allVariables.Where(variable => variable.Value.Source.Contains(request) && variable.Value.GetTypeCode() != System.TypeCode.String));
            }

            return new ValueMetadataCollection();
        }
        public static void Clear()
        {
            // Values returns a snapshot, so the event still receives the variables that the next
            // line removes.
            var collection = _variablesById.Values;

            _variablesById.Clear();

            InvokeClearListVariablesEvent(collection);
        }
        private static void InvokeAddedVariableEvent(DAItem variable)
        {
            // Sender and argument are both the variable; the clear event passes null as sender.
            AddedVariableEvent?.Invoke(variable, variable);
        }
        private static void InvokeRemovedVariableEvent(DAItem variable)
        {
            RemovedVariableEvent?.Invoke(variable, variable);
        }

        private static void InvokeClearListVariablesEvent(IEnumerable<DAItem> variables)
        {
            ClearListVariablesEvent?.Invoke(null, variables);
        }

        #endregion
    }
}
