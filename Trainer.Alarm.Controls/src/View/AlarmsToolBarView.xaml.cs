/*
 * Code-behind for the alarm toolbar, whose only property, IsAcknowledgeEnabled, defaults to true,
 * so acknowledgement stays available until a binding disables it.
 */
using System.Windows;
using System.Windows.Controls;

namespace Trainer.Alarm.Controls.View;

public partial class AlarmsToolBarView : UserControl
{
    public bool IsAcknowledgeEnabled
    {
        get
        {
            return (bool)GetValue(IsAcknowledgeEnabledProperty);
        }

        set
        {
            SetValue(IsAcknowledgeEnabledProperty, value);
        }
    }

    public static readonly DependencyProperty IsAcknowledgeEnabledProperty = DependencyProperty.Register("IsAcknowledgeEnabled", typeof(bool), typeof(AlarmsToolBarView), new FrameworkPropertyMetadata(true));

    public AlarmsToolBarView()
    {
        InitializeComponent();
    }
}
