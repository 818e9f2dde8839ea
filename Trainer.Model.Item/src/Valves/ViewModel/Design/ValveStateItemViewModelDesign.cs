using System.Windows.Media;
using Trainer.Model.Item.ViewModel;
using Trainer.Model.Valves;

namespace Trainer.Model.Item.Valves.ViewModel.Design
{
    public class ValveStateItemViewModelDesign : BaseFormItemViewModel
    {
        /// <summary>
        /// цвет закрытого клапана.
        /// </summary>
        public Color ClosedColor { get; set; }

        /// <summary>
        /// цвет состояния клапана между открыто и закрыто.
        /// </summary>
        public Color IntermediateColor { get; set; }

        /// <summary>
        /// цвет открытого клапана.
        /// </summary>
        public Color OpenedColor { get; set; }

        /// <summary>
        /// процент открытия клапана после которого считается что он закрыт.
        /// </summary>
        public double CloseLimit { get; set; }

        /// <summary>
        /// процент открытия клапана после которого считается что он открыт.
        /// </summary>
        public double OpenLimit { get; set; }

        public bool IsEnabledCloseLimit { get; set; }

        public bool IsEnabledOpenLimit { get; set; }

        /// <summary>
        /// текущее состояние клапана.
        /// </summary>
        public ValveStates CurrentState { get; set; }

        /// <summary>
        /// текущий цвет.
        /// </summary>
        public Color CurrentStateColor { get; set; }

        public ValveStateItemViewModelDesign()
        {
            ClosedColor = Colors.Black;
            IntermediateColor = Colors.Yellow;
            OpenedColor = Colors.Green;
            CloseLimit = 4.9;
            OpenLimit = 94.9;
            IsEnabledCloseLimit = true;
            IsEnabledOpenLimit = true;

            MainBinding = new DataAccess.CommonBinding.ViewModel.TagBindingViewModel(string.Empty)
            {
                IsEnabledClampScale = true,
                Value = RandomValue.GetValue()
            };
            MainBinding.Scale.Format = "F1";
            MainBinding.Scale.MeasureUnit = string.Empty;
            MainBinding.Scale.Maximum = 100;
            MainBinding.Scale.Minimum = 0;

            CurrentState = ValveStates.Intermediate;
            CurrentStateColor = IntermediateColor;
        }
    }
}
