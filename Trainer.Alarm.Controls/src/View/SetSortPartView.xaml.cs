/*
 * Code-behind for one part of the sort dialog; it only loads its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace Trainer.Alarm.Controls.View;

public partial class SetSortPartView : UserControl
{
    public SetSortPartView()
    {
        InitializeComponent();
    }
}
