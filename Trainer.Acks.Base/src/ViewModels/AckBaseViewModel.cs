/*
 * Wraps an AckBase for binding. The four shared properties pass straight through to the model and
 * raise change notifications, so the model always holds the edited values. ItemFullName and
 * Location live only in the view model and are stamped onto each alarm item built by
 * CreateBlankMessage. Subclasses override the kind flags and ResetState, and can publish on the
 * event bus or signal a kind change through OnAckKindChanged.
 */
using System;
using Shared.MvvmHelpers;
using Trainer.Alarm.Storage;
using Trainer.Helpers;
using Trainer.Settings.Common;

namespace Trainer.Acks.Base.ViewModels
{
    public class AckBaseViewModel : ViewModelBase
    {
        #region Поля

        /// <summary>
        /// Only the reference is stored, so edits made here change the very instance the caller
        /// passed in.
        /// </summary>
        private readonly AckBase _baseModel;
        
        /// <summary>
        /// Protected so that subclasses can use it; the constructor accepts null for it.
        /// </summary>
        protected readonly WeakEventsBus _eventsBus;

        #endregion

        #region Свойства

        public string Name
        {
            get => _baseModel.Name;
            set
            {
                _baseModel.Name = value;
                OnPropertyChanged(nameof(Name));
            }
        }

        public string Title
        {
            get => _baseModel.Title;
            set
            {
                _baseModel.Title = value;
                OnPropertyChanged(nameof(Title));
            }
        }

        public string Description
        {
            get => _baseModel.Description;
            set
            {
                _baseModel.Description = value;
                OnPropertyChanged(nameof(Description));
            }
        }

        public bool IsEnabledMessagesLog
        {
            get => _baseModel.IsEnabledMessagesLog;
            set
            {
                _baseModel.IsEnabledMessagesLog = value;
                OnPropertyChanged(nameof(IsEnabledMessagesLog));
            }
        }

        /// <summary>
        /// Not part of the model, so it is not serialized with it; if left unset, alarm items get a
        /// null ItemFullName.
        /// </summary>
        public string ItemFullName { get; set; }

        public string Location { get; set; }
        
        /// <summary>
        /// These flags do not read the model's flags, so they reflect the view model subclass
        /// rather than the wrapped AckBase.
        /// </summary>
        public virtual bool IsNone => true;

        public virtual bool IsDeblockAck => false;

        public virtual bool IsTurnOffAck => false;

        public Action Close { get; set; } 

        #endregion
        
        #region События

        public event EventHandler AckKindChanged;

        #endregion
        
        #region Конструкторы

        public AckBaseViewModel(AckBase baseModel, WeakEventsBus eventsBus)
        {
            // A null model throws at once, so every property accessor can rely on _baseModel.
            _baseModel = baseModel ?? throw new ArgumentNullException($"{nameof(AckBaseViewModel)} argument {nameof(baseModel)} is null.");
            _eventsBus = eventsBus;
        }

        #endregion

        /// <summary>
        /// The base kind has no runtime state, so this hook does nothing here.
        /// </summary>
        public virtual void ResetState()
        {
            
        }

        /// <summary>
        /// Builds an active, unshelved, low-priority event alarm in the normal state, stamped with
        /// tripTicks and the user from CommonSettings. FaceplateType is the name of the model's
        /// kind taken from GetAckType. A null binding throws NullReferenceException.
        /// </summary>
        protected AlarmItem CreateBlankMessage(long tripTicks, DataAccess.CommonBinding.ViewModel.TagBindingViewModel binding)
        {
            return new AlarmItem
            {
                ItemFullName = ItemFullName,
                Priority = AlarmPriority.Low,
                State = AlarmState.Normal,
                Status = AlarmStatus.Active,
                Shelve = AlarmShelve.Unshelved,
                Location = Location,
                Source = binding.Source,
                Condition = AlarmCondition.Event,
                TripTicks = tripTicks,
                Username = CommonSettings.Username,
                Name = Name,
                Description = Description,
                FaceplateType = _baseModel.GetAckType().ToString(),
            };
        }
        
        #region Вспомогательные методы

        public override string ToString()
        {
            return AckBase.DESCRIPTION;
        }

        /// <summary>
        /// Uses this view model as the sender and does nothing when no handler is subscribed.
        /// </summary>
        public void OnAckKindChanged()
        {
            AckKindChanged?.Invoke(this, EventArgs.Empty);
        }

        #endregion
    }
}
