/*
 * Code-behind for a status bar that shows four alarm counts, each an int dependency property that
 * reads zero until the parent binds it. The control computes nothing and only displays what it is
 * given.
 */
using System.Windows;
using System.Windows.Controls;

namespace Trainer.Alarm.Controls.View;

public partial class AlarmsStatusBarView : UserControl
{
    public int PendingCount
    {
        get
        {
            return (int)GetValue(PendingCountProperty);
        }
        set
        {
            SetValue(PendingCountProperty, value);
        }
    }

    /// <summary>
    /// The boxed default 0 must be an int to match the registered type, because WPF rejects
    /// metadata whose default has another type.
    /// </summary>
    public static readonly DependencyProperty PendingCountProperty = DependencyProperty.Register("PendingCount", typeof(int), typeof(AlarmsStatusBarView), new FrameworkPropertyMetadata(0));

    public int ToAcknowledgedCount
    {
        get
        {
            return (int)GetValue(ToAcknowledgedCountProperty);
        }
        set
        {
            SetValue(ToAcknowledgedCountProperty, value);
        }
    }

    public static readonly DependencyProperty ToAcknowledgedCountProperty = DependencyProperty.Register("ToAcknowledgedCount", typeof(int), typeof(AlarmsStatusBarView), new FrameworkPropertyMetadata(0));

    public int HiddenCount
    {
        get
        {
            return (int)GetValue(HiddenCountProperty);
        }
        set
        {
            SetValue(HiddenCountProperty, value);
        }
    }

    public static readonly DependencyProperty HiddenCountProperty = DependencyProperty.Register("HiddenCount", typeof(int), typeof(AlarmsStatusBarView), new FrameworkPropertyMetadata(0));

    /// <summary>
    /// Independent of the other three counts; setting it changes none of them.
    /// </summary>
    public int AlarmsListCount
    {
        get
        {
            return (int)GetValue(AlarmsListCountProperty);
        }
        set
        {
            SetValue(AlarmsListCountProperty, value);
        }
    }

    public static readonly DependencyProperty AlarmsListCountProperty = DependencyProperty.Register("AlarmsListCount", typeof(int), typeof(AlarmsStatusBarView), new FrameworkPropertyMetadata(0));

    public AlarmsStatusBarView()
    {
        InitializeComponent();
    }
}
