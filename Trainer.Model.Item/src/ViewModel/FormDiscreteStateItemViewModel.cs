using System;
using System.Windows.Media;
using Trainer.CustomEventArgs;
using Trainer.Model.ViewModel;
using DataAccess.CommonBinding.ViewModel;
using DataAccess.Service;

namespace Trainer.Model.Item.ViewModel
{
	public class FormDiscreteStateItemViewModel : FormItemViewModel
	{
		/// <summary>
		/// Model for this Item
		/// </summary>
		protected readonly ModelFormDiscreteStateItem _modelDiscreteStateItem;

		#region private fields

		/// <summary>
		/// Current value of item
		/// </summary>
		protected int _itemValue1;

		/// <summary>
		/// Current value of item
		/// </summary>
		protected int _itemValue2;

		/// <summary>
		/// Current value of item
		/// </summary>
		protected int _itemValue3;

		/// <summary>
		/// Current value of item
		/// </summary>
		protected int _itemValue4;

		/// <summary>
		/// Current value of item
		/// </summary>
		protected int _itemValue5;

		/// <summary>
		/// Available output value of item. Value of specific Discrete
		/// </summary>
		private Double _outputValue;
		#endregion

		#region public properties
		/// <summary>
		/// Output property of item. Value of specific Discrete
		/// </summary>
		public Double OutputValue
		{
			get
			{
				return _outputValue;
			}
			set
			{
				SetValue(ref _outputValue, value);
			}
		}

		/// <summary>
		/// Current value of item
		/// </summary>
		public virtual int ItemValue1
		{
			get
			{
				return _itemValue1;
			}
			set
			{
				SetValue(ref _itemValue1, value);
				if (_itemValue1 == Discrete1 && CanSetItemState(Priority1))
				{
					ItemColor = Color1;
					OutputValue = Value1;					
				}
				else if (_itemValue2 == Discrete2 && CanSetItemState(Priority2))
				{
					ItemColor = Color2;
					OutputValue = Value2;
				}
				else if (_itemValue3 == Discrete3 && CanSetItemState(Priority3))
				{
					ItemColor = Color3;
					OutputValue = Value3;
				}
				else if (_itemValue4 == Discrete4 && CanSetItemState(Priority4))
				{
					ItemColor = Color4;
					OutputValue = Value4;
				}
				else if (_itemValue5 == Discrete5 && CanSetItemState(Priority5))
				{
					ItemColor = Color5;
					OutputValue = Value5;
				}
			}
		}

		/// <summary>
		/// Current value of item
		/// </summary>
		public virtual int ItemValue2
		{
			get
			{
				return _itemValue2;
			}
			set
			{
				SetValue(ref _itemValue2, value);
				if (_itemValue2 == Discrete2 && CanSetItemState(Priority2))
				{
					ItemColor = Color2;
					OutputValue = Value2;

				}
				else if (_itemValue1 == Discrete1 && CanSetItemState(Priority1))
				{
					ItemColor = Color1;
					OutputValue = Value1;

				}
				else if (_itemValue3 == Discrete3 && CanSetItemState(Priority3))
				{
					ItemColor = Color3;
					OutputValue = Value3;
				}
				else if (_itemValue4 == Discrete4 && CanSetItemState(Priority4))
				{
					ItemColor = Color4;
					OutputValue = Value4;
				}
				else if (_itemValue5 == Discrete5 && CanSetItemState(Priority5))
				{
					ItemColor = Color5;
					OutputValue = Value5;
				}
			}
		}

		/// <summary>
		/// Current value of item
		/// </summary>
		public virtual int ItemValue3
		{
			get
			{
				return _itemValue3;
			}
			set
			{
				SetValue(ref _itemValue3, value);
				if (_itemValue3 == Discrete3 && CanSetItemState(Priority3))
				{
					ItemColor = Color3;
					OutputValue = Value3;
				}
				else if (_itemValue1 == Discrete1 && CanSetItemState(Priority1))
				{
					ItemColor = Color1;
					OutputValue = Value1;
				}
				else if (_itemValue2 == Discrete2 && CanSetItemState(Priority2))
				{
					ItemColor = Color2;
					OutputValue = Value2;
				}
				else if (_itemValue4 == Discrete4 && CanSetItemState(Priority4))
				{
					ItemColor = Color4;
					OutputValue = Value4;
				}
				else if (_itemValue5 == Discrete5 && CanSetItemState(Priority5))
				{
					ItemColor = Color5;
					OutputValue = Value5;
				}
			}
		}

		/// <summary>
		/// Current value of item
		/// </summary>
		public virtual int ItemValue4
		{
			get
			{
				return _itemValue4;
			}
			set
			{
				SetValue(ref _itemValue4, value);
				if (_itemValue4 == Discrete4 && CanSetItemState(Priority4))
				{
					ItemColor = Color4;
					OutputValue = Value4;
				}
				else if (_itemValue1 == Discrete1 && CanSetItemState(Priority1))
				{
					ItemColor = Color1;
					OutputValue = Value1;
				}
				else if (_itemValue2 == Discrete2 && CanSetItemState(Priority2))
				{
					ItemColor = Color2;
					OutputValue = Value2;
				}
				else if (_itemValue3 == Discrete3 && CanSetItemState(Priority3))
				{
					ItemColor = Color3;
					OutputValue = Value3;
				}
				else if (_itemValue5 == Discrete5 && CanSetItemState(Priority5))
				{
					ItemColor = Color5;
					OutputValue = Value5;
				}
			}
		}

		/// <summary>
		/// Current value of item
		/// </summary>
		public virtual int ItemValue5
		{
			get
			{
				return _itemValue5;
			}
			set
			{
				SetValue(ref _itemValue5, value);
				if (_itemValue5 == Discrete5 && CanSetItemState(Priority5))
				{
					ItemColor = Color5;
					OutputValue = Value5;
				}
				else if (_itemValue1 == Discrete1 && CanSetItemState(Priority1))
				{
					ItemColor = Color1;
					OutputValue = Value1;
				}
				else if (_itemValue2 == Discrete2 && CanSetItemState(Priority2))
				{
					ItemColor = Color2;
					OutputValue = Value2;
				}
				else if (_itemValue3 == Discrete3 && CanSetItemState(Priority3))
				{
					ItemColor = Color3;
					OutputValue = Value3;
				}
				else if (_itemValue4 == Discrete4 && CanSetItemState(Priority4))
				{
					ItemColor = Color4;
					OutputValue = Value4;
				}
			}
		}

		/// <summary>
		/// If item value = Discrete color
		/// </summary>
		public Color Color1
		{
			get
			{
				return _modelDiscreteStateItem.Color1;
			}
			set
			{
				_modelDiscreteStateItem.Color1 = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// If item value = Discrete color
		/// </summary>
		public Color Color2
		{
			get
			{
				return _modelDiscreteStateItem.Color2;
			}
			set
			{
				_modelDiscreteStateItem.Color2 = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// If item value = Discrete color
		/// </summary>
		public Color Color3
		{
			get
			{
				return _modelDiscreteStateItem.Color3;
			}
			set
			{
				_modelDiscreteStateItem.Color3 = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// If item value = Discrete color
		/// </summary>
		public Color Color4
		{
			get
			{
				return _modelDiscreteStateItem.Color4;
			}
			set
			{
				_modelDiscreteStateItem.Color4 = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// If item value = Discrete color
		/// </summary>
		public Color Color5
		{
			get
			{
				return _modelDiscreteStateItem.Color5;
			}
			set
			{
				_modelDiscreteStateItem.Color5 = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// State value after making the form
		/// </summary>
		public Int32 Discrete1
		{
			get
			{
				return _modelDiscreteStateItem.Discrete1;
			}
			set
			{
				_modelDiscreteStateItem.Discrete1 = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// State value after making the form
		/// </summary>
		public Int32 Discrete2
		{
			get
			{
				return _modelDiscreteStateItem.Discrete2;
			}
			set
			{
				_modelDiscreteStateItem.Discrete2 = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// State value after making the form
		/// </summary>
		public Int32 Discrete3
		{
			get
			{
				return _modelDiscreteStateItem.Discrete3;
			}
			set
			{
				_modelDiscreteStateItem.Discrete3 = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// State value after making the form
		/// </summary>
		public Int32 Discrete4
		{
			get
			{
				return _modelDiscreteStateItem.Discrete4;
			}
			set
			{
				_modelDiscreteStateItem.Discrete4 = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// State value after making the form
		/// </summary>
		public Int32 Discrete5
		{
			get
			{
				return _modelDiscreteStateItem.Discrete5;
			}
			set
			{
				_modelDiscreteStateItem.Discrete5 = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Binding to read tag value
		/// </summary>
		public virtual TagBindingViewModel Binding1 { get; set; }

		/// <summary>
		/// Binding to read tag value
		/// </summary>
		public virtual TagBindingViewModel Binding2 { get; set; }

		/// <summary>
		/// Binding to read tag value
		/// </summary>
		public virtual TagBindingViewModel Binding3 { get; set; }

		/// <summary>
		/// Binding to read tag value
		/// </summary>
		public virtual TagBindingViewModel Binding4 { get; set; }

		/// <summary>
		/// Binding to read tag value
		/// </summary>
		public virtual TagBindingViewModel Binding5 { get; set; }

		/// <summary>
		/// Tag Source
		/// </summary>
		public String Source1
		{
			get
			{
				return _modelDiscreteStateItem.Source1;
			}
			set
			{
				_modelDiscreteStateItem.Source1 = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Tag Source
		/// </summary>
		public String Source2
		{
			get
			{
				return _modelDiscreteStateItem.Source2;
			}
			set
			{
				_modelDiscreteStateItem.Source2 = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Tag Source
		/// </summary>
		public String Source3
		{
			get
			{
				return _modelDiscreteStateItem.Source3;
			}
			set
			{
				_modelDiscreteStateItem.Source3 = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Tag Source
		/// </summary>
		public String Source4
		{
			get
			{
				return _modelDiscreteStateItem.Source4;
			}
			set
			{
				_modelDiscreteStateItem.Source4 = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Tag Source
		/// </summary>
		public String Source5
		{
			get
			{
				return _modelDiscreteStateItem.Source5;
			}
			set
			{
				_modelDiscreteStateItem.Source5 = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Priority of state
		/// </summary>
		public Int32 Priority1
		{
			get
			{
				return _modelDiscreteStateItem.Priority1;
			}
			set
			{
				_modelDiscreteStateItem.Priority1 = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Priority of state
		/// </summary>
		public Int32 Priority2
		{
			get
			{
				return _modelDiscreteStateItem.Priority2;
			}
			set
			{
				_modelDiscreteStateItem.Priority2 = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Priority of state
		/// </summary>
		public Int32 Priority3
		{
			get
			{
				return _modelDiscreteStateItem.Priority3;
			}
			set
			{
				_modelDiscreteStateItem.Priority3 = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Priority of state
		/// </summary>
		public Int32 Priority4
		{
			get
			{
				return _modelDiscreteStateItem.Priority4;
			}
			set
			{
				_modelDiscreteStateItem.Priority4 = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Priority of state
		/// </summary>
		public Int32 Priority5
		{
			get
			{
				return _modelDiscreteStateItem.Priority5;
			}
			set
			{
				_modelDiscreteStateItem.Priority5 = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Output value. Value of specific Discrete
		/// </summary>
		public Double Value1
		{
			get
			{
				return _modelDiscreteStateItem.Value1;
			}
			set
			{
				_modelDiscreteStateItem.Value1 = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Output value. Value of specific Discrete
		/// </summary>
		public Double Value2
		{
			get
			{
				return _modelDiscreteStateItem.Value2;
			}
			set
			{
				_modelDiscreteStateItem.Value2 = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Output value. Value of specific Discrete
		/// </summary>
		public Double Value3
		{
			get
			{
				return _modelDiscreteStateItem.Value3;
			}
			set
			{
				_modelDiscreteStateItem.Value3 = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Output value. Value of specific Discrete
		/// </summary>
		public Double Value4
		{
			get
			{
				return _modelDiscreteStateItem.Value4;
			}
			set
			{
				_modelDiscreteStateItem.Value4 = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Output value. Value of specific Discrete
		/// </summary>
		public Double Value5
		{
			get
			{
				return _modelDiscreteStateItem.Value5;
			}
			set
			{
				_modelDiscreteStateItem.Value5 = value;
				OnPropertyChanged();
			}
		}
		#endregion

		#region constructor
		public FormDiscreteStateItemViewModel(ModelFormDiscreteStateItem modelDiscreteStateItem) :
			base(modelDiscreteStateItem)
		{
			_modelDiscreteStateItem = modelDiscreteStateItem ?? throw new ArgumentNullException("FormDiscreteStateItemViewModel argument modelDiscreteStateItem is null.");

			Binding1 = new TagBindingViewModel(Source1)
				.Subscribe((string source) =>
				{
					Source1 = source;
				});
			Binding2 = new TagBindingViewModel(Source2)
				.Subscribe((string source) =>
				{
					Source2 = source;
				});
			Binding3 = new TagBindingViewModel(Source3)
				.Subscribe((string source) =>
				{
					Source3 = source;
				});
			Binding4 = new TagBindingViewModel(Source4)
				.Subscribe((string source) =>
				{
					Source4 = source;
				});
			Binding5 = new TagBindingViewModel(Source5)
				.Subscribe((string source) =>
				{
					Source5 = source;
				});

			if (UsedInViewer)
			{
				// подписка на обработчик чтения
				if (!Binding1.IsNotSet)
				{
					ServiceContext.DataAccessProvider.AddReadBinding(Binding1.CurrentBinding);
					Binding1.ValueReaded += new EventHandler<ValueReadedEventArgs>(Binding1ReadedHandler);
				}

				if (!Binding2.IsNotSet)
				{
					ServiceContext.DataAccessProvider.AddReadBinding(Binding2.CurrentBinding);
					Binding2.ValueReaded += new EventHandler<ValueReadedEventArgs>(Binding2ReadedHandler);
				}

				if (!Binding3.IsNotSet)
				{
					ServiceContext.DataAccessProvider.AddReadBinding(Binding3.CurrentBinding);
					Binding3.ValueReaded += new EventHandler<ValueReadedEventArgs>(Binding3ReadedHandler);
				}

				if (!Binding4.IsNotSet)
				{
					ServiceContext.DataAccessProvider.AddReadBinding(Binding4.CurrentBinding);
					Binding4.ValueReaded += new EventHandler<ValueReadedEventArgs>(Binding4ReadedHandler);
				}

				if (!Binding5.IsNotSet)
				{
					ServiceContext.DataAccessProvider.AddReadBinding(Binding5.CurrentBinding);
					Binding5.ValueReaded += new EventHandler<ValueReadedEventArgs>(Binding5ReadedHandler);
				}
			}
		}
		#endregion

		#region public methods
		/// <summary>
		/// Init element in view mode.
		/// Дефолтная инициализация. Привязка с минимальным приоритетом.
		/// </summary>
		protected virtual void InitView()
		{
			if (Binding1.IsSet)
			{
				try
				{
					ItemValue1 = Binding1.ToInt();
				}
				catch
				{
				}
			}
			else if (Binding2.IsSet)
			{
				try
				{
					ItemValue2 = Binding2.ToInt();
				}
				catch
				{
				}
			}
			else if (Binding3.IsSet)
			{
				try
				{
					ItemValue3 = Binding3.ToInt();
				}
				catch
				{
				}
			}
			else if (Binding4.IsSet)
			{
				try
				{
					ItemValue4 = Binding4.ToInt();
				}
				catch
				{
				}
			}
			else if (Binding5.IsSet)
			{
				try
				{
					ItemValue5 = Binding5.ToInt();
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Init element in edit mode
		/// Дефолтная инициализация. Привязка с минимальным приоритетом.
		/// </summary>
		protected virtual void InitEdit()
		{
			if (Binding1.IsSet)
			{
				ItemValue1 = Discrete1;
			}
			else if (Binding2.IsSet)
			{
				ItemValue2 = Discrete2;
			}
			else if (Binding3.IsSet)
			{
				ItemValue3 = Discrete3;
			}
			else if (Binding4.IsSet)
			{
				ItemValue4 = Discrete4;
			}
			else if (Binding5.IsSet)
			{
				ItemValue5 = Discrete5;
			}
		}

		public override void ResetState()
		{
			_itemValue1 = 0;
			_itemValue2 = 0;
			_itemValue3 = 0;
			_itemValue4 = 0;
			_itemValue5 = 0;
			ItemColor = DefaultColors.DefaultColor;
			OutputValue = 0;
		}
		#endregion

		#region protected methods
		/// <summary>
		/// Обработчик события ValueReaded.
		/// </summary>
		protected virtual void Binding1ReadedHandler(object sender, ValueReadedEventArgs args)
		{
			ItemValue1 = args.ToInt();
		}

		/// <summary>
		/// Обработчик события ValueReaded.
		/// </summary>
		protected virtual void Binding2ReadedHandler(object sender, ValueReadedEventArgs args)
		{
			ItemValue2 = args.ToInt();
		}

		/// <summary>
		/// Обработчик события ValueReaded.
		/// </summary>
		protected virtual void Binding3ReadedHandler(object sender, ValueReadedEventArgs args)
		{
			ItemValue3 = args.ToInt();
		}

		/// <summary>
		/// Обработчик события ValueReaded.
		/// </summary>
		protected virtual void Binding4ReadedHandler(object sender, ValueReadedEventArgs args)
		{
			ItemValue4 = args.ToInt();
		}
		
		/// <summary>
		/// Обработчик события ValueReaded.
		/// </summary>
		protected virtual void Binding5ReadedHandler(object sender, ValueReadedEventArgs args)
		{
			ItemValue5 = args.ToInt();
		}

		protected bool CanSetItemState(int priority)
		{
			if (Priority1 > priority && ItemValue1 == Discrete1) return false;
			if (Priority2 > priority && ItemValue2 == Discrete2) return false;
			if (Priority3 > priority && ItemValue3 == Discrete3) return false;
			if (Priority4 > priority && ItemValue4 == Discrete4) return false;
			if (Priority5 > priority && ItemValue5 == Discrete5) return false;
			return true;
		}
		#endregion
	}
}
