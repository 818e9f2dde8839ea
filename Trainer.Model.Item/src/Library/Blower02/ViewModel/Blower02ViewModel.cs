using System.Collections.ObjectModel;
using Trainer.Model.Item.ViewModel;

namespace Trainer.Model.Item.Library.Blower02.ViewModel
{
    /// <summary>
    /// ViewModel для Blower 02
    /// </summary>
    public sealed class Blower02ViewModel : FormDiscreteStateItemViewModel
    {
		#region - Blower 02 parameters -

		public override ObservableCollection<CustomCommand> AvailableCommands => new ObservableCollection<CustomCommand> { CustomCommand.CmdAVOReset, CustomCommand.CmdAVOSetOn };

        public override bool BorderAttentionPropertyAvailable => true;
        #endregion

        /// <summary>
        /// Конструктор создания нового примера модели для представления Blower 02.
        /// </summary>
        public Blower02ViewModel(ModelFormDiscreteStateItem modelDiscreteStateItem) : base(modelDiscreteStateItem)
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

        /// <summary>
		/// Копия Blower 02
		/// </summary>
		/// <returns>Копия Blower 02</returns>
		public override BaseFormItemViewModel Copy()
        {
			return new Blower02ViewModel(_modelDiscreteStateItem.Copy() as ModelFormDiscreteStateItem);
        }

        #region - Method ModelFormItem.NewItem -

        /// <summary>
        /// Создает новый элемент Blower 02.
        /// </summary>
        /// <param name="formFileName">Имя и путь к файлу Form.</param>
        /// <param name="itemName">Имя нового элемента</param>
        public override ModelFormItem NewItem(string formFileName, string itemName)
        {
            return ModelFormItem.New<Blower02Item>(System.IO.Path.GetDirectoryName(formFileName), itemName);
        }

        #endregion
        
        /// <summary>
        /// Преобразование Blower 02 в строковый вид.
        /// </summary>
        /// <returns>Имя Blower 02.</returns>
        public override string ToString()
        {
            return _modelDiscreteStateItem.ItemName;
        }
    }
}
