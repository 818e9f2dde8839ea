/*
 * Turns five discrete inputs into the device's fill and border colors. Each ItemValueN setter
 * stores its value and then looks for the first active state, testing its own input first and the
 * rest in order 1 to 5. A state is active when its value equals its DiscreteN and CanSetItemState
 * allows its PriorityN. States 1 to 4 fill with ColorN and hide the border; state 5 fills black
 * and shows the border in Color5. If no state is active, the colors are left unchanged. The stroke
 * thickness lives on the model, while the border color exists only in the view model.
 */
using System;
using System.IO;
using System.Windows.Media;
using Trainer.Model.Item.ViewModel;

namespace Trainer.Model.Item.Library.SignalingDevice01.ViewModel
{
    public sealed class SignalingDevice01ViewModel : FormDiscreteStateItemViewModel
    {
        private readonly SignalingDevice01Item _signalingDevice01Item;

        /// <summary>
        /// Not stored in the model; it is recomputed from the inputs and starts at the default
        /// color.
        /// </summary>
        private Color _borderColor = DefaultColors.DefaultColor;

        #region "Properties"

        public override int ItemValue1
        {
            get => _itemValue1;
            set
            {
                // Stored first, so the checks below see the new value.
                SetValue(ref _itemValue1, value);

                // The input just set is tested first. If inputs 1 and 3 are both active, setting
                // input 3 shows Color3, and a later update of input 1 shows Color1.
                if (_itemValue1 == Discrete1 && CanSetItemState(Priority1))
                {
                    ItemColor = Color1;
                    BorderColor = Colors.Transparent;
                    return;
                }

                // Fallback order after this setter's own input: 2, 3, 4, then 5.
                if (_itemValue2 == Discrete2 && CanSetItemState(Priority2))
                {
                    ItemColor = Color2;
                    BorderColor = Colors.Transparent;
                    return;
                }

                if (_itemValue3 == Discrete3 && CanSetItemState(Priority3))
                {
                    ItemColor = Color3;
                    BorderColor = Colors.Transparent;
                    return;
                }

                if (_itemValue4 == Discrete4 && CanSetItemState(Priority4))
                {
                    ItemColor = Color4;
                    BorderColor = Colors.Transparent;
                    return;
                }

                // State 5 is the only one that shows a border, drawn in Color5 on a black fill.
                if (_itemValue5 == Discrete5 && CanSetItemState(Priority5))
                {
                    // There is no else branch: if input 1 drops out and no other state is active,
                    // the previous colors stay.
                    ItemColor = Colors.Black;
                    BorderColor = Color5;
                }
            }
        }

        public override int ItemValue2
        {
            get => _itemValue2;
            set
            {
                SetValue(ref _itemValue2, value);

                if (_itemValue2 == Discrete2 && CanSetItemState(Priority2))
                {
                    ItemColor = Color2;
                    BorderColor = Colors.Transparent;
                    return;
                }

                // Same pattern as ItemValue1, but input 2 is tested first, followed by 1, 3, 4 and
                // 5.
                if (_itemValue1 == Discrete1 && CanSetItemState(Priority1))
                {
                    ItemColor = Color1;
                    BorderColor = Colors.Transparent;
                    return;
                }

                if (_itemValue3 == Discrete3 && CanSetItemState(Priority3))
                {
                    ItemColor = Color3;
                    BorderColor = Colors.Transparent;
                    return;
                }

                if (_itemValue4 == Discrete4 && CanSetItemState(Priority4))
                {
                    ItemColor = Color4;
                    BorderColor = Colors.Transparent;
                    return;
                }

                if (_itemValue5 == Discrete5 && CanSetItemState(Priority5))
                {
                    ItemColor = Colors.Black;
                    BorderColor = Color5;
                }
            }
        }

        public override int ItemValue3
        {
            get => _itemValue3;
            set
            {
                SetValue(ref _itemValue3, value);

                if (_itemValue3 == Discrete3 && CanSetItemState(Priority3))
                {
                    ItemColor = Color3;
                    BorderColor = Colors.Transparent;
                    return;
                }

                // Input 3 is tested first, followed by 1, 2, 4 and 5.
                if (_itemValue1 == Discrete1 && CanSetItemState(Priority1))
                {
                    ItemColor = Color1;
                    BorderColor = Colors.Transparent;
                    return;
                }

                if (_itemValue2 == Discrete2 && CanSetItemState(Priority2))
                {
                    ItemColor = Color2;
                    BorderColor = Colors.Transparent;
                    return;
                }

                if (_itemValue4 == Discrete4 && CanSetItemState(Priority4))
                {
                    ItemColor = Color4;
                    BorderColor = Colors.Transparent;
                    return;
                }

                if (_itemValue5 == Discrete5 && CanSetItemState(Priority5))
                {
                    ItemColor = Colors.Black;
                    BorderColor = Color5;
                }
            }
        }

        public override int ItemValue4
        {
            get => _itemValue4;
            set
            {
                SetValue(ref _itemValue4, value);

                if (_itemValue4 == Discrete4 && CanSetItemState(Priority4))
                {
                    ItemColor = Color4;
                    BorderColor = Colors.Transparent;
                    return;
                }

                // Input 4 is tested first, followed by 1, 2, 3 and 5.
                if (_itemValue1 == Discrete1 && CanSetItemState(Priority1))
                {
                    ItemColor = Color1;
                    BorderColor = Colors.Transparent;
                    return;
                }

                if (_itemValue2 == Discrete2 && CanSetItemState(Priority2))
                {
                    ItemColor = Color2;
                    BorderColor = Colors.Transparent;
                    return;
                }

                if (_itemValue3 == Discrete3 && CanSetItemState(Priority3))
                {
                    ItemColor = Color3;
                    BorderColor = Colors.Transparent;
                    return;
                }

                if (_itemValue5 == Discrete5 && CanSetItemState(Priority5))
                {
                    ItemColor = Colors.Black;
                    BorderColor = Color5;
                }
            }
        }

        public override int ItemValue5
        {
            get => _itemValue5;
            set
            {
                SetValue(ref _itemValue5, value);

                // Input 5 is tested first here, so setting it active turns the fill black even
                // when a lower-numbered state is also active, subject to Priority5.
                if (_itemValue5 == Discrete5 && CanSetItemState(Priority5))
                {
                    ItemColor = Colors.Black;
                    BorderColor = Color5;
                    return;
                }

                if (_itemValue1 == Discrete1 && CanSetItemState(Priority1))
                {
                    ItemColor = Color1;
                    BorderColor = Colors.Transparent;
                    return;
                }

                if (_itemValue2 == Discrete2 && CanSetItemState(Priority2))
                {
                    ItemColor = Color2;
                    BorderColor = Colors.Transparent;
                    return;
                }

                if (_itemValue3 == Discrete3 && CanSetItemState(Priority3))
                {
                    ItemColor = Color3;
                    BorderColor = Colors.Transparent;
                    return;
                }

                if (_itemValue4 == Discrete4 && CanSetItemState(Priority4))
                {
                    ItemColor = Color4;
                    BorderColor = Colors.Transparent;
                }
            }
        }

        /// <summary>
        /// Цвет обводки
        /// </summary>
        public Color BorderColor
        {
            get => _borderColor;
            // The property name is passed explicitly to SetValue for the change notification.
            set => SetValue(ref _borderColor, value, "BorderColor");
        }

        /// <summary>
        /// Толщина обводки
        /// </summary>
        public double StrokeThickness
        {
            get => _signalingDevice01Item.StrokeThickness;
            set
            {
                // Written to the model, so the thickness is saved and carried over by Copy.
                _signalingDevice01Item.StrokeThickness = value;
                OnPropertyChanged();
            }
        }

        #endregion

        /// <exception cref="ArgumentNullException">SignalingDevice01ViewModel argument signalingDevice01Item is null.</exception>
        public SignalingDevice01ViewModel(SignalingDevice01Item signalingDevice01Item) : base(signalingDevice01Item)
        {
            _signalingDevice01Item = signalingDevice01Item ?? throw new ArgumentNullException("SignalingDevice01ViewModel argument signalingDevice01Item is null.");

            // Two separate checks: if both flags are set, both initialisations run, viewer first.
            if (UsedInViewer) InitView();

            if (UsedInEditor) InitEdit();
        }

        public override BaseFormItemViewModel Copy()
        {
            // Copies the model held in the inherited _modelDiscreteStateItem field and wraps the
            // copy in a new view model.
            return new SignalingDevice01ViewModel(_modelDiscreteStateItem.Copy() as SignalingDevice01Item);
        }

        public override ModelFormItem NewItem(string formFileName, string itemName)
        {
            // The new item is created under the folder that contains the form file.
            return New<SignalingDevice01Item>(Path.GetDirectoryName(formFileName), itemName);
        }

        public override string ToString()
        {
            return _signalingDevice01Item.ItemName;
        }
    }
}
