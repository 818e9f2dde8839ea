/*
 * User control whose layout and bindings are all declared in its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;

namespace Trainer.Faceplates.Dso02.View
{
	/// <summary>
	/// Interaction logic for Dso02HomeView_UPN.xaml
	/// </summary>
	public partial class Dso02HomeView_UPN : UserControl
	{
		public Dso02HomeView_UPN()
		{
			// Loads that markup; named elements are null before this runs.
			this.InitializeComponent();
		}
	}
}
