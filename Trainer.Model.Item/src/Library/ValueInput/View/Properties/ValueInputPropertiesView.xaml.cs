using System.Windows.Controls;

namespace Trainer.Model.Item.Library.ValueInput.View.Properties;

/// <summary>
/// Interaction logic for ValueInputPropertiesView.xaml
/// </summary>
public partial class ValueInputPropertiesView {

	public ValueInputPropertiesView() {
		InitializeComponent();
	}
}
