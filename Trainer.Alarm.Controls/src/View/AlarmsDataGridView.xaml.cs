/*
 * Code-behind for a grid control that exposes the alarm collection, the selected alarm and an
 * auto-scroll switch as dependency properties, so a parent view can bind them.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Trainer.Alarm.Controls.View;

public partial class AlarmsDataGridView : UserControl
{
    public object Alarms
    {
        get
        {
            return GetValue(AlarmsProperty);
        }
        set
        {
            SetValue(AlarmsProperty, value);
        }
    }

    /// <summary>
    /// Typed as object, so any collection can be bound without conversion.
    /// </summary>
    public static readonly DependencyProperty AlarmsProperty = DependencyProperty.Register("Alarms", typeof(object), typeof(AlarmsDataGridView));

    public object SelectedAlarm
    {
        get
        {
            return GetValue(SelectedAlarmProperty);
        }
        set
        {
            SetValue(SelectedAlarmProperty, value);
        }
    }

    public static readonly DependencyProperty SelectedAlarmProperty = DependencyProperty.Register("SelectedAlarm", typeof(object), typeof(AlarmsDataGridView));

    public bool IsAutoScrollEnabled
    {
        get
        {
            return (bool)GetValue(IsAutoScrollEnabledProperty);
        }
        set
        {
            SetValue(IsAutoScrollEnabledProperty, value);
        }
    }

    /// <summary>
    /// Auto-scroll stays on unless a binding or setter turns it off.
    /// </summary>
    public static readonly DependencyProperty IsAutoScrollEnabledProperty = DependencyProperty.Register("IsAutoScrollEnabled", typeof(bool), typeof(AlarmsDataGridView), new FrameworkPropertyMetadata(true));

    /// <summary>
    /// Local values are set before InitializeComponent, so inner bindings start from an empty list
    /// and a placeholder selection instead of null; a value bound by a parent later replaces them.
    /// </summary>
    public AlarmsDataGridView()
    {
        SetValue(AlarmsProperty, new List<object>());
        SetValue(SelectedAlarmProperty, new object());
        InitializeComponent();
    }
}
