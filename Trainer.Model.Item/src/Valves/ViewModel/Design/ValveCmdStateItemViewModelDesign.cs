using System.Collections.Generic;
using System.Windows.Media;
using Trainer.Faceplates.Base;
using Trainer.Faceplates.Base.ViewModel;
using Trainer.Model.Item.Valves.ViewModel;
using Trainer.Model.Valves;

namespace Trainer.Model.Item.Valves.ViewModel.Design
{
    public class ValveCmdStateItemViewModelDesign : ValveStateItemViewModelDesign
    {
        /// <summary>
        /// дизайн привязки считывания позиции выполнительного механизма клапана.
        /// </summary>
        public DataAccess.CommonBinding.ViewModel.Design.TagBindingViewModelDesign MVBinding { get; set; }

        /// <summary>
        /// цвет команды открыть полностью.
        /// </summary>
        public Color OpenCommandColor { get; set; }

        /// <summary>
        /// цвет команды закрыть полностью.
        /// </summary>
        public Color CloseCommandColor { get; set; }

        /// <summary>
        /// цвет команды стоп.
        /// </summary>
        public Color StopCommandColor { get; set; }

        /// <summary>
        /// цвет команды отключен из тех. процесса.
        /// </summary>
        public Color DetachCommandColor { get; set; }

        /// <summary>
        /// Дизайн привязки считывания режима работы задвижки МАНУАЛ/АУТО.
        /// </summary>
        public DataAccess.CommonBinding.ViewModel.Design.TagBindingViewModelDesign ModeBinding { get; set; }

        /// <summary>
        /// иннициализированный режим - ручной.
        /// </summary>
        public TextDiscreteStateViewModel MANMode { get; set; }

        /// <summary>
        /// иннициализированный режим - автомат.
        /// </summary>
        public TextDiscreteStateViewModel AUTOMode { get; set; }

        /// <summary>
        /// выбранное значение режима участка из списка.
        /// </summary>
        public virtual TextDiscreteStateViewModel SelectedMode { get; set; }

        /// <summary>
        /// выбрано ручное управление.
        /// </summary>
        public bool IsManModeSelected => ReferenceEquals(SelectedMode, MANMode);

        /// <summary>
        /// выбрано автоматическое управление.
        /// </summary>
        public bool IsAutoModeSelected => ReferenceEquals(SelectedMode, AUTOMode);

        /// <summary>
        /// список доступных режимов управления.
        /// </summary>
        public List<TextDiscreteStateViewModel> ModeItems { get; private set; }

        /// <summary>
        /// дизайн привязки считывания режима Дист/Местн/Откл.из техпроц.
        /// </summary>
        public DataAccess.CommonBinding.ViewModel.Design.TagBindingViewModelDesign RModeBinding { get; set; }

        /// <summary>
        /// иннициализированный режим - дистанционный.
        /// </summary>
        public TextDiscreteStateViewModel RemoteMode { get; set; }

        /// <summary>
        /// иннициализированный режим - местный.
        /// </summary>
        public TextDiscreteStateViewModel LocalMode { get; set; }

        /// <summary>
        /// иннициализированный режим - отключен из тех. процесса.
        /// </summary>
        public TextDiscreteStateViewModel DetachMode { get; set; }

        /// <summary>
        /// выбранное значение Дист/Местн/Откл.из техпроц.
        /// </summary>
        public virtual TextDiscreteStateViewModel SelectedRMode { get; set; }

        /// <summary>
        /// выбран дистанционный режим.
        /// </summary>
        public bool IsRemoteModeSelected => ReferenceEquals(SelectedRMode, RemoteMode);

        /// <summary>
        /// выбран местный режим.
        /// </summary>
        public bool IsLocalModeSelected => ReferenceEquals(SelectedRMode, LocalMode);

        /// <summary>
        /// выбрано отключен из тех. процесса режим.
        /// </summary>
        public bool IsDetachModeSelected => ReferenceEquals(SelectedRMode, DetachMode);

        /// <summary>
        /// список доступных режимов управления.
        /// </summary>
        public List<TextDiscreteStateViewModel> RModeItems { get; private set; }

        /// <summary>
        /// текущая команда для клапана.
        /// </summary>
        public ValveCommands CurrentCommand { get; set; }

        /// <summary>
        /// текущий цвет команды для клапана.
        /// </summary>
        public Color CurrentCommandColor { get; set; }

        public ValveCmdStateItemViewModelDesign()
        {
            OpenCommandColor = Colors.Green;
            CloseCommandColor = Colors.Black;
            StopCommandColor = Colors.Gray;
            DetachCommandColor = Colors.LightGray;

            MVBinding = new DataAccess.CommonBinding.ViewModel.Design.TagBindingViewModelDesign(string.Empty)
            {
                Value = RandomValue.GetValue(),
                Scale = new DataAccess.CommonBinding.ViewModel.ValueScaleViewModel(new DataAccess.CommonBinding.ValueScale()
                {
                    Format = "F1",
                    MeasureUnit = string.Empty,
                    Maximum = 100,
                    Minimum = 0
                })
            };

            ModeBinding = new DataAccess.CommonBinding.ViewModel.Design.TagBindingViewModelDesign(string.Empty);

            MANMode = new TextDiscreteState
            {
                IsEnabled = true,
                Text = "Ручной",
                Code = 0
            }.ViewModel;
            AUTOMode = new TextDiscreteState
            {
                IsEnabled = true,
                Text = "Авт.(ПИД)",
                Code = 1
            }.ViewModel;
            SelectedMode = MANMode;
            ModeItems = new List<TextDiscreteStateViewModel>() { MANMode, AUTOMode };

            RModeBinding = new DataAccess.CommonBinding.ViewModel.Design.TagBindingViewModelDesign(string.Empty);

            RemoteMode = new TextDiscreteState
            {
                IsEnabled = false,
                Text = "Дист",
                Code = 0
            }.ViewModel;
            LocalMode = new TextDiscreteState
            {
                IsEnabled = true,
                Text = "Местный",
                Code = 1
            }.ViewModel;
            DetachMode = new TextDiscreteState
            {
                IsEnabled = true,
                Text = "Откл. из техпроц",
                Code = 3
            }.ViewModel;
            SelectedRMode = RemoteMode;
            RModeItems = new List<TextDiscreteStateViewModel>() { RemoteMode, LocalMode, DetachMode };

            CurrentCommand = ValveCommands.Undefined;
            CurrentCommandColor = StopCommandColor;
        }
    }
}
