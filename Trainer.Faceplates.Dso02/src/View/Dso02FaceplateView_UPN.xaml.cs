/*
 * User control whose code-behind only loads its XAML layout, adding no behaviour beyond the
 * markup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;

namespace Trainer.Faceplates.Dso02.View
{
	/// <summary>
	/// Interaction logic for Dso02FaceplateView_UPN.xaml
	/// </summary>
	public partial class Dso02FaceplateView_UPN : UserControl
	{
		public Dso02FaceplateView_UPN()
		{
			// Builds the visual tree from markup; named elements exist only afterwards.
			this.InitializeComponent();
		}
	}
}
