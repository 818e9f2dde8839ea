/*
 * Runs a countdown that watches an input tag and drives an output tag, and also exposes the
 * ProtectionTimerItem settings for editing. Most properties forward to the item and raise change
 * notifications, while Seconds lives here and shows the time left. When UsedInViewer is set, the
 * constructor registers the bindings and hooks their read events. Each read calls EvaluateTimer,
 * which starts, stops or resets the countdown; EachPulseAction ticks it down and writes
 * OutputTrueValue when time runs out, and one lock keeps these paths from interleaving.
 */
using System;
using System.IO;
using System.Timers;
using System.Windows.Media;
using DataAccess.CommonBinding.ViewModel;
using DataAccess.Service;
using Shared.FontOptions;
using Trainer.CustomEventArgs;
using Trainer.Model.Item.ViewModel;

namespace Trainer.Model.Item.Library.ProtectionTimer.ViewModel;

public sealed class ProtectionTimerViewModel : FormItemViewModel
{
	private readonly ProtectionTimerItem _protectionTimerItem;

	/// <summary>
	/// Time left for display, kept here rather than in the item.
	/// </summary>
	private int _seconds;

	/// <summary>
	/// Set when the countdown starts and read only while _started is true; it is MinValue until
	/// then.
	/// </summary>
	private DateTime _startTime;

	private bool _started;

	/// <summary>
	/// Held by EvaluateTimer and EachPulseAction, so a read event and a pulse never change
	/// _started, _startTime and Seconds at the same time.
	/// </summary>
	private readonly object _lockObject;

	public int Seconds
	{
		get
		{
			return _seconds;
		}
		set
		{
			_seconds = value;
			OnPropertyChanged("Seconds");
		}
	}

	public TagBindingViewModel InputBinding { get; set; }

	public string InputSource
	{
		get
		{
			return _protectionTimerItem.InputSource;
		}
		set
		{
			_protectionTimerItem.InputSource = value;
			OnPropertyChanged("InputSource");
		}
	}

	public int InputTrueValue
	{
		get
		{
			return _protectionTimerItem.InputTrueValue;
		}
		set
		{
			_protectionTimerItem.InputTrueValue = value;
			OnPropertyChanged("InputTrueValue");
		}
	}

	public int InputFalseValue
	{
		get
		{
			return _protectionTimerItem.InputFalseValue;
		}
		set
		{
			_protectionTimerItem.InputFalseValue = value;
			OnPropertyChanged("InputFalseValue");
		}
	}

	public TagBindingViewModel OutputBinding { get; set; }

	public string OutputSource
	{
		get
		{
			return _protectionTimerItem.OutputSource;
		}
		set
		{
			_protectionTimerItem.OutputSource = value;
			OnPropertyChanged("OutputSource");
		}
	}

	public int OutputTrueValue
	{
		get
		{
			return _protectionTimerItem.OutputTrueValue;
		}
		set
		{
			_protectionTimerItem.OutputTrueValue = value;
			OnPropertyChanged("OutputTrueValue");
		}
	}

	public int OutputFalseValue
	{
		get
		{
			return _protectionTimerItem.OutputFalseValue;
		}
		set
		{
			_protectionTimerItem.OutputFalseValue = value;
			OnPropertyChanged("OutputFalseValue");
		}
	}

	public bool CanWriteOutputFalseValue
	{
		get
		{
			return _protectionTimerItem.CanWriteOutputFalseValue;
		}
		set
		{
			_protectionTimerItem.CanWriteOutputFalseValue = value;
			OnPropertyChanged("CanWriteOutputFalseValue");
		}
	}

	public int Duration
	{
		get
		{
			return _protectionTimerItem.Duration;
		}
		set
		{
			_protectionTimerItem.Duration = value;
			OnPropertyChanged("Duration");
		}
	}

	public Color SecondsColor
	{
		get
		{
			return _protectionTimerItem.SecondsColor;
		}
		set
		{
			_protectionTimerItem.SecondsColor = value;
			OnPropertyChanged("SecondsColor");
		}
	}

	public Color BackgroundColor
	{
		get
		{
			return _protectionTimerItem.BackgroundColor;
		}
		set
		{
			_protectionTimerItem.BackgroundColor = value;
			OnPropertyChanged("BackgroundColor");
		}
	}

	public Color BorderColor
	{
		get
		{
			return _protectionTimerItem.BorderColor;
		}
		set
		{
			_protectionTimerItem.BorderColor = value;
			OnPropertyChanged("BorderColor");
		}
	}

	public double BorderThickness
	{
		get
		{
			return _protectionTimerItem.BorderThickness;
		}
		set
		{
			_protectionTimerItem.BorderThickness = value;
			OnPropertyChanged("BorderThickness");
		}
	}

	public FontFamily FontFamilyName
	{
		get
		{
			// A new FontFamily is built from the stored name on every read; the setter stores
			// value.ToString().
			return new FontFamily(_protectionTimerItem.FontFamilyName);
		}
		set
		{
			_protectionTimerItem.FontFamilyName = value.ToString();
			OnPropertyChanged("FontFamilyName");
		}
	}

	public double FontSize
	{
		get
		{
			return _protectionTimerItem.FontSize;
		}
		set
		{
			_protectionTimerItem.FontSize = value;
			OnPropertyChanged("FontSize");
		}
	}

	public System.Windows.FontWeight TextFontWeight
	{
		get
		{
			return FontHelper.GetFontWeight(_protectionTimerItem.TextFontWeight);
		}
		set
		{
			// Stored as the weight's string form and turned back by FontHelper.GetFontWeight on
			// read.
			_protectionTimerItem.TextFontWeight = value.ToString();
			OnPropertyChanged("TextFontWeight");
		}
	}

	public System.Windows.FontStyle TextFontStyle
	{
		get
		{
			return FontHelper.GetFontStyle(_protectionTimerItem.TextFontStyle);
		}
		set
		{
			_protectionTimerItem.TextFontStyle = value.ToString();
			OnPropertyChanged("TextFontStyle");
		}
	}

	public ProtectionTimerViewModel(ProtectionTimerItem protectionTimerItem)
		: base(protectionTimerItem)
	{
		_startTime = DateTime.MinValue;
		_lockObject = new object();
		_protectionTimerItem = protectionTimerItem ?? throw new ArgumentNullException("ProtectionTimerViewModel argument protectionTimerItem is null.");
		// Subscribe's callback writes a newly chosen source back into the item, and the call's
		// result is the binding stored here.
		InputBinding = new TagBindingViewModel(InputSource).Subscribe(delegate(string source)
		{
			InputSource = source;
		});
		OutputBinding = new TagBindingViewModel(OutputSource).Subscribe(delegate(string source)
		{
			OutputSource = source;
		});
		Seconds = Duration;
		if (Trainer.Model.ViewModel.BaseViewModel.UsedInViewer)
		{
			// An unset binding is neither registered nor hooked, but ToInt is still called on it
			// below.
			if (!InputBinding.IsNotSet)
			{
				ServiceContext.DataAccessProvider.AddReadBinding(InputBinding.CurrentBinding);
				InputBinding.ValueReaded += InputBindingReadedHandler;
			}
			if (!OutputBinding.IsNotSet)
			{
				ServiceContext.DataAccessProvider.AddReadBinding(OutputBinding.CurrentBinding);
				// The output tag is also registered for writing, since EvaluateTimer and
				// EachPulseAction write to it.
				ServiceContext.DataAccessProvider.AddWriteBinding(OutputBinding.CurrentBinding);
				OutputBinding.ValueReaded += OutputBindingReadedHandler;
			}
			int inputValue = InputBinding.ToInt();
			int outputValue = OutputBinding.ToInt();
			// One evaluation with the current values; if the input already reads false and the
			// output true, this resets Seconds and may write OutputFalseValue.
			EvaluateTimer(inputValue, outputValue);
		}
	}

	private void EvaluateTimer(int inputValue, int outputValue)
	{
		lock (_lockObject)
		{
			// Example with true codes 1, false codes 0 and Duration 15: idle with input 1 and
			// output 0 starts the countdown at 15, and running with input 1 and output 1 stops it
			// at 0. Running with input 0 stops and resets it to 15, writing 0 if the output reads
			// 1 and writing is allowed. Idle with input 0 and output 1 resets to 15 and writes 0
			// the same way, and any other pair changes nothing.
			bool inputIsTrue = inputValue == InputTrueValue;
			bool inputIsFalse = inputValue == InputFalseValue;
			bool outputIsTrue = outputValue == OutputTrueValue;
			bool outputIsFalse = outputValue == OutputFalseValue;
			if (_started)
			{
				if (inputIsTrue && outputIsTrue)
				{
					_started = false;
					Seconds = 0;
				}
				else if (inputIsFalse)
				{
					_started = false;
					Seconds = Duration;
					if (outputIsTrue && CanWriteOutputFalseValue)
					{
						ServiceContext.DataAccessProvider.Write(OutputBinding.CurrentBinding, OutputFalseValue);
					}
				}
			}
			else if (inputIsTrue && outputIsFalse)
			{
				Seconds = Duration;
				_startTime = DateTime.Now;
				_started = true;
			}
			else if (inputIsFalse && outputIsTrue)
			{
				Seconds = Duration;
				if (CanWriteOutputFalseValue)
				{
					ServiceContext.DataAccessProvider.Write(OutputBinding.CurrentBinding, OutputFalseValue);
				}
			}
		}
	}

	public override BaseFormItemViewModel Copy()
	{
		return new ProtectionTimerViewModel(_protectionTimerItem.Copy() as ProtectionTimerItem);
	}

	public override ModelFormItem NewItem(string formFileName, string itemName)
	{
		return ModelFormItem.New<ProtectionTimerItem>(Path.GetDirectoryName(formFileName), itemName);
	}

	public override string ToString()
	{
		return _protectionTimerItem.ItemName;
	}

	public override void EachPulseAction(ElapsedEventArgs e)
	{
		base.EachPulseAction(e);
		lock (_lockObject)
		{
			if (!_started)
			{
				return;
			}
			// Uses the pulse's SignalTime rather than reading the clock again. With Duration 15,
			// 4.4 s elapsed shows round(10.6) = 11, and 12.5 s shows 2, since Math.Round rounds
			// 2.5 to the even 2.
			double totalSeconds = (e.SignalTime - _startTime).TotalSeconds;
			if (totalSeconds >= (double)Duration)
			{
				_started = false;
				Seconds = 0;
				// After this write _started is false, so a later read of input true and output
				// true changes nothing until the input reaches its false value.
				ServiceContext.DataAccessProvider.Write(OutputBinding.CurrentBinding, OutputTrueValue);
			}
			else
			{
				Seconds = (int)Math.Round((double)Duration - totalSeconds);
			}
		}
	}

	private void InputBindingReadedHandler(object sender, ValueReadedEventArgs args)
	{
		// The new input comes from the event, and the output is the binding's current value; the
		// output handler below does the reverse.
		int inputValue = args.ToInt();
		int outputValue = OutputBinding.ToInt();
		EvaluateTimer(inputValue, outputValue);
	}

	private void OutputBindingReadedHandler(object sender, ValueReadedEventArgs args)
	{
		int inputValue = InputBinding.ToInt();
		int outputValue = args.ToInt();
		EvaluateTimer(inputValue, outputValue);
	}
}
