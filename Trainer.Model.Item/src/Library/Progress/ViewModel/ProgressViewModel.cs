/*
 * Binds a ProgressItem to the editor: each property reads and writes the item and raises its own
 * change notification, with ItemColor standing for ProgressColor. AvailableCommands lists three
 * commands. Copy wraps a copy of the item, and NewItem creates a ProgressItem using the form
 * file's folder.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows.Media;
using Trainer.Model.Item.ViewModel;

namespace Trainer.Model.Item.Library.Progress.ViewModel;

public sealed class ProgressViewModel : FormProgressItemViewModel
{
	private readonly ProgressItem _progressItem;

	public Color BorderColor
	{
		get
		{
			return _progressItem.BorderColor;
		}
		set
		{
			_progressItem.BorderColor = value;
			OnPropertyChanged("BorderColor");
		}
	}

	public double BorderThickness
	{
		get
		{
			return _progressItem.BorderThickness;
		}
		set
		{
			_progressItem.BorderThickness = value;
			OnPropertyChanged("BorderThickness");
		}
	}

	public override Color ItemColor
	{
		get
		{
			return _progressItem.ProgressColor;
		}
		set
		{
			// The fill color is exposed through the inherited ItemColor, so changes are raised as
			// ItemColor, not ProgressColor.
			_progressItem.ProgressColor = value;
			OnPropertyChanged("ItemColor");
		}
	}

	public Color BackgroundColor
	{
		get
		{
			return _progressItem.BackgroundColor;
		}
		set
		{
			_progressItem.BackgroundColor = value;
			OnPropertyChanged("BackgroundColor");
		}
	}

	public override ObservableCollection<CustomCommand> AvailableCommands
	{
		get
		{
			// Rebuilt on every read, so callers get a fresh list of None, Perform and
			// SubViewAnimation.
			ObservableCollection<CustomCommand> commands = new ObservableCollection<CustomCommand>
			{
				CustomCommand.None
			};
			commands.Add(CustomCommand.Perform);
			commands.Add(CustomCommand.SubViewAnimation);
			return commands;
		}
	}

	public ProgressViewModel(ProgressItem progressItem)
		: base(progressItem)
	{
		_progressItem = progressItem ?? throw new ArgumentNullException("ProgressViewModel argument progressItem is null.");
	}

	public override BaseFormItemViewModel Copy()
	{
		return new ProgressViewModel(_progressItem.Copy() as ProgressItem);
	}

	public override ModelFormItem NewItem(string formFileName, string itemName)
	{
		return ModelFormItem.New<ProgressItem>(Path.GetDirectoryName(formFileName), itemName);
	}

	public override string ToString()
	{
		return _progressItem.ItemName;
	}
}
