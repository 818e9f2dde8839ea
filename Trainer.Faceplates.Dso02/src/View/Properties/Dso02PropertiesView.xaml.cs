/*
 * WPF user control with an empty code-behind; everything it shows is declared in its XAML.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;

namespace Trainer.Faceplates.Dso02.View.Properties
{
	/// <summary>
	/// Interaction logic for Dso02PropertiesView.xaml
	/// </summary>
	public partial class Dso02PropertiesView : UserControl
	{
		public Dso02PropertiesView()
		{
			// Loads the markup-defined tree; any later constructor code must follow this call.
			this.InitializeComponent();
		}
	}
}
