namespace Trainer.InputDialogs.InputStringItemDialog
{
	/// <summary>
	/// Представляет одну группу объектов
	/// </summary>
	internal class GroupItems
	{
		/// <summary>
		/// Наименование группы
		/// </summary>
		internal string GroupName { get; set; } = string.Empty;

		/// <summary>
		/// Порядок группы
		/// </summary>
		internal int GroupOrder { get; set; } = 0;

		/// <summary>
		/// Выбрана или нет группа
		/// </summary>
		internal bool IsChecked { get; set; } = false;

		/// <summary>
		/// Тип по которому выбираются объекты
		/// </summary>
		internal Type GroupType { get; set; }
	}
}
