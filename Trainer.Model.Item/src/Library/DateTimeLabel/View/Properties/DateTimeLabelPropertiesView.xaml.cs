/*
 * Code-behind with a single constructor that calls InitializeComponent, creating the visual
 * content declared in XAML.
 */
using System.Windows.Controls;

namespace Trainer.Model.Item.Library.DateTimeLabel.View.Properties
{
    public partial class DateTimeLabelPropertiesView : UserControl
    {
        public DateTimeLabelPropertiesView()
        {
            InitializeComponent();
        }
    }
}
