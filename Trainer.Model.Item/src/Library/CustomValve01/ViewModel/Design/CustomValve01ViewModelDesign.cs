using System.Windows.Media;
using Trainer.Model.Valves;
using DataAccess.CommonBinding.ViewModel.Design;
using Trainer.Model.Item.Valves.ViewModel.Design;

namespace Trainer.Model.Item.Library.CustomValve01.ViewModel.Design
{
   /// <summary>
   /// Класс View модели элемента CustomValve01
   /// </summary>
   /// <seealso cref="ValveCmdStateItemViewModelDesign" />
   /// <seealso cref="CustomValve01ViewModel" />
   /// <seealso cref="CustomValve01ViewModelDesign"/>
   /// <seealso cref="CustomValve01Item"/>  
   public sealed class CustomValve01ViewModelDesign : ValveCmdStateItemViewModelDesign
   {
      #region Constructor
      /// <summary>
      /// Initializes a new instance of the <see cref="CustomValve01ViewModelDesign" /> class.
      /// </summary>
      /// <remarks>Конструктор по умолчанию для дизайнера</remarks>
      public CustomValve01ViewModelDesign()
      {
         ItemWidth = 75;
         ItemHeight = 85;
         STTBinding = new TagBindingViewModelDesign(string.Empty);
         ClosedColor = (Color)ColorConverter.ConvertFromString("#b5b5b5");
         IntermediateColor = Colors.Yellow;
         OpenedColor = Colors.Green;
         CurrentState = ValveStates.Intermediate;
      }
      #endregion Constructor

      /// <summary>
      /// Вернуть строку, представляющую текущий объект.
      /// </summary>
      /// <returns>Строка, представляющая текущий объект.</returns>
      public override string ToString()
      {
         return "Custom Valve 01";
      }

      #region Properties from BindingBase
      /// <summary>
      /// Получает или задает привязку к тегу Т_ТТ
      /// </summary>
      public TagBindingViewModelDesign STTBinding { get; set; }
      #endregion Properties from BindingBase
   }
}
