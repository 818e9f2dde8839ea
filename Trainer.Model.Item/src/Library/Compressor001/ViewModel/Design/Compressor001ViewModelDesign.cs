using System.Windows.Media;
using Trainer.Model.Item.Interfaces;
using Trainer.Model.Item.ViewModel;

namespace Trainer.Model.Item.Library.Compressor001.ViewModel.Design
{
   /// <summary>
   /// Класс View модели элемента Compressor001Item
   /// </summary>
   /// <seealso cref="BaseFormDiscreteStateItemViewModel" />
   /// <seealso cref="Compressor001ViewModel"/>
   /// <seealso cref="Compressor001ViewModelDesign"/>
   /// <seealso cref="Compressor001Item"/>     
   public sealed class Compressor001ViewModelDesign : BaseFormDiscreteStateItemViewModel
   {
      #region Constructor
      /// <summary>
      /// Initializes a new instance of the <see cref="Compressor001ViewModelDesign" /> class.
      /// </summary>
      /// <remarks>Конструктор по умолчанию для дизайнера</remarks>
      public Compressor001ViewModelDesign()
      {
         CustomCommandType = CustomCommand.Invertor;

         // backgrounds and borders
         Color1 = Colors.Green;
         Color2 = Colors.White;
         Color3 = Colors.BlueViolet;
         Color4 = Colors.Transparent;
         Color5 = Colors.Transparent;

         ItemWidth = 54;
         ItemHeight = 46;
         ItemColor = DefaultColors.DefaultColor;
         ItemValue1 = 1;
         ItemValue2 = 0;
         ItemValue3 = 0;
         ItemValue4 = 0;
         ItemValue5 = 0;
      }
      #endregion Constructor

      /// <summary>
      /// Вернуть строку, представляющую текущий объект.
      /// </summary>
      /// <returns>Строка, представляющая текущий объект.</returns>
      public override string ToString()
      {
         return "Compressor 001";
      }

      /// <summary>
      /// Gets a value indicating whether [border attention property available].
      /// </summary>
      /// <value><c>true</c> if [border attention property available]; otherwise, <c>false</c>.</value>
      public override bool BorderAttentionPropertyAvailable
      {
         get
         {
            return true;
         }
      }
   }
}
