/*
 * Wraps one tag for the tree and the grid. Display properties read live from the model value.
 * Setting Value parses the text and sends it to the server at once, while SendValue holds text
 * typed for the batch write dialog. Construction registers the tag with the agent's request
 * manager at the owner group's rate and subscribes to the value's change event so that Value and
 * Time refresh. IEditableObject keeps a saved copy of SendValue so that a cancelled grid edit
 * restores it.
 */
using ZENBERA.Agent;
using ZENBERA.Shared.Data;
using ZENBERA.Shared.Requests;
using ZENBERA.Shared.Wpf.Commands;
using System;
using System.ComponentModel;
using System.Globalization;

namespace ZENBERA.Shared.Structure.Wpf.ViewModel.Agent
{
    public sealed class DaAgentItemViewModel : DaAgentBaseItemViewModel, IEditableObject
    {
        #region Локальные переменные

        private DAItem _model;
        private DAAgent _agent;
        private String _sendValue;
        private Boolean _isSelected;
        private String _sendValueCopy;
        private Boolean _inEdit;

        #endregion

        #region Свойства

        /// <summary>
        /// The setter ignores assignments; Id, Source, ValueType and Time always come from the
        /// model.
        /// </summary>
        public UInt32 Id
        {
            get { return _model.Id; }
            set { }
        }

        public String Source
        {
            get { return _model.Value.Source; }
            set { }
        }

        public String Value
        {
            get
            {
                return _model.Value.GetValue().ToString();
            }
            // Parses the text into the model value stamped with local time and raises the
            // notification. It then sends the whole item to the server in a one-element request
            // without awaiting it.
            set
            {
                _model.Value.SetWithParseValue(DateTime.Now, value);

                OnPropertyChanged(nameof(Value));

                // Отправка присланного значения на сервер
                _agent.SetValueAsync(new SetValueRequest
                {
                    Request = new[] { _model.ToSimple() }
                });
            }
        }

        public String SendValue
        {
            get { return _sendValue; }
            set { SetValue(ref _sendValue, value); }
        }

        public Type ValueType
        {
            get { return _model.Value.GetValue().GetType(); }
            set { }
        }

        public String Time
        {
            get { return _model.Value.Time.ToString(CultureInfo.InvariantCulture); }
            set { }
        }

        public DAItem Model => _model;
        public DAAgent Agent => _agent;

        public override Boolean IsSelected
        {
            get { return _isSelected; }
            set
            {
                SetValue(ref _isSelected, value);

                if (_isSelected)
                    Owner?.SelectItem(this);
            }
        }

        #endregion

        #region Конструктор

        /// <summary>
        /// owner must not be null, because its UpdateRate selects the polling queue this tag is
        /// added to.
        /// </summary>
        public DaAgentItemViewModel(DAItem model, DAAgent agent, DaAgentGroupViewModel owner) 
            : base(model, owner)
        {
            _model = model;
            _agent = agent;

            _agent.GetValueRequestManagerInstance.AddVariable(owner.UpdateRate, _model);

            _model.Value.ValueChanged += ModelValueChanged;
        }

        #endregion

        #region Обработчики

        /// <summary>
        /// Value and Time are computed on every read, so raising the two notifications is enough to
        /// refresh the bindings.
        /// </summary>
        private void ModelValueChanged(Object sender, EventArgs e)
        {
            OnPropertyChanged(nameof(Time));
            OnPropertyChanged(nameof(Value));
        }

        #endregion

        #region Интерфейсы

        /// <summary>
        /// Repeated BeginEdit calls keep the first saved copy, so CancelEdit returns to the value
        /// from before the edit started.
        /// </summary>
        public void BeginEdit()
        {
            if (_inEdit) return;

            _inEdit = true;
            _sendValueCopy = SendValue;
        }

        public void CancelEdit()
        {
            if (!_inEdit) return;

            _inEdit = false;
            SendValue = _sendValueCopy;
        }

        /// <summary>
        /// Keeps the edited SendValue and drops the saved copy.
        /// </summary>
        public void EndEdit()
        {
            if (!_inEdit) return;

            _inEdit = false;
            _sendValueCopy = null;
        }

        #endregion
    }
}
