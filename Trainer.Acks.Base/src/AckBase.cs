/*
 * Defines the base acknowledgement model, which XML serialization handles polymorphically together
 * with its two subtypes. The base class itself stands for the "none" kind. Subclasses override the
 * computed kind flags, and GetAckType reads those flags to produce an AckTypes value. GetAck goes
 * the other way, from an enum value to a fresh default instance. Copy and CopyTo are meant to be
 * used together: a subclass clones its own fields, then calls CopyTo to fill in the shared ones.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using DataAccess.CommonBinding;
using Shared.Reflection.Helpers;

namespace Trainer.Acks.Base
{
    /// <summary>
    /// XmlInclude lets XmlSerializer write and read DeblockAck and TurnOffAck wherever an AckBase
    /// is declared; a subclass without an entry here cannot be serialized through a base-typed
    /// member.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(DeblockAck))]
    [XmlInclude(typeof(TurnOffAck))]   
    public class AckBase  
    {
        public const string DESCRIPTION = "Ack base";

        #region Свойства

        public string Name { get; set; }

        public string Title { get; set; }

        public string Description { get; set; }

        public bool IsEnabledMessagesLog { get; set; }

        /// <summary>
        /// The kind flags are XmlIgnore because they follow from the runtime type rather than
        /// stored data; the base reports itself as none.
        /// </summary>
        [XmlIgnore] public virtual bool IsNone => true;
        
        [XmlIgnore] public virtual bool IsDeblockAck => false;
        
        [XmlIgnore] public virtual bool IsTurnOffAck => false;
        #endregion

        #region Конструкторы

        public AckBase()
        {
            Name = DESCRIPTION;
            Title = "Подтверждение";
            Description = DESCRIPTION;
            IsEnabledMessagesLog = true;
        }

        /// <summary>
        /// The base kind has no tag source, so it returns an empty list; each subclass returns one
        /// binding for its source.
        /// </summary>
        public virtual List<TagBinding> GetAllBindings()
        {
            return new List<TagBinding>();
        }

        #endregion
        
        /// <summary>
        /// Collects one default instance for each type that Types.GetAllSubclassOf reports; a type
        /// whose instance is null or is not an AckBase is skipped.
        /// </summary>
        public static List<AckBase> GetAllInheritances()
        {
            var ackModes = new List<AckBase>();

            var types = Types.GetAllSubclassOf(typeof(AckBase));
            foreach (var type in types)
            {
                var instance = Types.GetInstanceOf(type) as AckBase;
                if (instance != null)
                {
                    ackModes.Add(instance);
                }
            }

            return ackModes;
        }
        /// <summary>
        /// Создает копию текущего состояния.
        /// </summary>
        /// <returns>A copy of the current state.</returns>
        public virtual AckBase Copy()
        {
            // Always builds a plain AckBase whatever the runtime type, which is why each subclass
            // overrides Copy and reuses CopyTo for the shared fields.
            return new AckBase
            {
                Name = Name,
                Title = Title,
                Description = Description,
                IsEnabledMessagesLog = IsEnabledMessagesLog,
            };
        }

        /// <summary>
        /// Перезаписывает свойства объекта <paramref name="ackBase"/> текущими свойства.
        /// </summary>
        /// <param name="ackBase"> Объект, в который копируется состояние. </param>
        public virtual void CopyTo(AckBase ackBase)
        {
            ackBase.Name = Name;
            ackBase.Title = Title;
            ackBase.Description = Description;
            ackBase.IsEnabledMessagesLog = IsEnabledMessagesLog;
        }

        #region Вспомогательные методы

        /// <summary>
        /// Every value other than DeblockAck and TurnOffAck falls to the default branch, None
        /// included. Because the aliases share their values, AckTypes.Setter (1) also returns a
        /// DeblockAck.
        /// </summary>
        public static AckBase GetAck(AckTypes ackType)
        {
            switch (ackType)
            {
                case AckTypes.DeblockAck: { return new DeblockAck(); }
                case AckTypes.TurnOffAck: { return new TurnOffAck(); }
                default: { return new AckBase(); }
            }
        }
        
        /// <summary>
        /// The flags are checked in order, deblock first; a type reporting neither kind yields
        /// None. Passing this result to GetAck restores the kind but not the settings.
        /// </summary>
        public AckTypes GetAckType()
        {
            if (IsDeblockAck)
            {
                return AckTypes.DeblockAck;
            }
            else if (IsTurnOffAck)
            {
                return AckTypes.TurnOffAck;
            }

            return AckTypes.None;
        }

        /// <summary>
        /// Returns the constant rather than Name, so a renamed instance still displays as "Ack
        /// base".
        /// </summary>
        public override string ToString()
        {
            return DESCRIPTION;
        }

        #endregion
    }
}
