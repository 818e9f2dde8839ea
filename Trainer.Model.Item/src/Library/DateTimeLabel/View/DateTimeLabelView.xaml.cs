/*
 * Code-behind that only loads this user control's XAML content when constructed.
 */
using System.Windows.Controls;

namespace Trainer.Model.Item.Library.DateTimeLabel.View;

public partial class DateTimeLabelView : UserControl
{
    public DateTimeLabelView()
    {
        InitializeComponent();
    }
}
