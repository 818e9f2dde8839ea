/*
 * WPF user control whose layout and behaviour come from its XAML.
 */
using System.Windows.Controls;

namespace Trainer.Model.Item.Library.AnalogValue003.View.Properties
{
	public partial class AnalogValue003PropertiesView : UserControl
	{
		public AnalogValue003PropertiesView()
		{
			// Builds the XAML-defined elements; without it the control renders empty.
			InitializeComponent();
		}
	}
}
