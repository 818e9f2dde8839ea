using System.Collections.ObjectModel;
using System.IO;
using Trainer.Model.Item.ViewModel;
using Trainer.Model.ViewModel;

namespace Trainer.Model.Item.Library.Compressor001.ViewModel
{
   /// <summary>
   /// Класс View модели элемента Compressor001Item
   /// </summary>
   /// <seealso cref="FormDiscreteStateItemViewModel" />
   /// <seealso cref="Compressor001ViewModel"/>
   /// <seealso cref="Compressor001ViewModelDesign"/>
   /// <seealso cref="Compressor001Item"/>    
   public sealed class Compressor001ViewModel : FormDiscreteStateItemViewModel
   {
      #region Constructor
      /// <summary>
      /// Initializes a new instance of the <see cref="Compressor001ViewModel" /> class.
      /// </summary>
      /// <param name="modelDiscreteStateItem">The model discrete state item.</param>
      public Compressor001ViewModel(ModelFormDiscreteStateItem modelDiscreteStateItem) : base(modelDiscreteStateItem)
      {
         if (UsedInViewer)
         {
            InitView();
         }
         if (UsedInEditor)
         {
            InitEdit();
         }
      }
      #endregion Constructor

      #region BaseItemViewModel<Compressor001Item>
      /// <summary>
      /// Создать копию ViewModel
      /// </summary>
      /// <returns>Копия ViewModel</returns>
      public override BaseFormItemViewModel Copy()
      {
         return new Compressor001ViewModel(_modelDiscreteStateItem.Copy() as ModelFormDiscreteStateItem);
      }

      /// <summary>
      /// Создать новый ViewModel
      /// </summary>
      /// <param name="formFileName">Имя формы, содержащей элемент</param>
      /// <param name="itemName">Имя элемента</param>
      /// <returns>Новый ViewModel элемента</returns>
      public override ModelFormItem NewItem(string formFileName, string itemName)
      {
         return New<Compressor001Item>(Path.GetDirectoryName(formFileName), itemName);
      }

      /// <summary>
      /// Вернуть строку, представляющую текущий объект.
      /// </summary>
      /// <returns>Строка, представляющая текущий объект.</returns>
      public override string ToString()
      {
         return _modelDiscreteStateItem.ItemName;
      }

      /// <summary>
      /// Доступные команды для элемента. Установить перед InitEdit
      /// </summary>
      /// <value>Доступные команды</value>
      public override ObservableCollection<CustomCommand> AvailableCommands
      {
         get
         {
            return new ObservableCollection<CustomCommand>() { CustomCommand.Invertor, CustomCommand.Compressor };
         }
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
      #endregion BaseItemViewModel<Compressor001Item>
   }
}
