using System.Windows.Media;
using Trainer.Model.Item.ViewModel;

namespace Trainer.Model.Item.Library.Blower02.ViewModel.Design
{
    /// <summary>
    /// ViewModel для представления дизайнера Blower 02
    /// </summary>
    public sealed class Blower02ViewModelDesign : BaseFormDiscreteStateItemViewModel
    {
	    #region - Blower 02 parameters -
        
        public override bool BorderAttentionPropertyAvailable => true;

        #endregion
        
        /// <summary>
		/// Конструктор создания нового примера модели для представления Blower 02.
		/// </summary>
		public Blower02ViewModelDesign()
        {
	        CustomCommandType = CustomCommand.CmdAVOReset;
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

        /// <summary>
		/// Преобразование в строковый вид.
		/// </summary>
		/// <returns>Вернуть имя Blower 02.</returns>
		public override string ToString()
        {
            return "Blower 02";
        }
    }
}
