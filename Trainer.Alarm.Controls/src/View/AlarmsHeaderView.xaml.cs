/*
 * Code-behind for a header bar that exposes an icon path and a caption as bindable string
 * dependency properties, each with a default.
 */
using System.Windows;
using System.Windows.Controls;

namespace Trainer.Alarm.Controls.View;

public partial class AlarmsHeaderView : UserControl
{
    public string IconSource
    {
        get
        {
            return (string)GetValue(IconSourceProperty);
        }
        set
        {
            SetValue(IconSourceProperty, value);
        }
    }

    /// <summary>
    /// The default is a pack URI to an image embedded in this assembly, used until a binding
    /// supplies another path.
    /// </summary>
    public static readonly DependencyProperty IconSourceProperty = DependencyProperty.Register("IconSource", typeof(string), typeof(AlarmsHeaderView), new FrameworkPropertyMetadata("pack://application:,,,/Trainer.Alarm.Controls;component/Images/@M_new36Px.bmp"));

    /// <summary>
    /// Gets or sets   the Header
    /// </summary>
    public string Header
    {
        get
        {
            return (string)GetValue(HeaderProperty);
        }

        set
        {
            SetValue(HeaderProperty, value);
        }
    }

    /// <summary>
    /// Identified the Header dependency property
    /// </summary>
    public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register("Header", typeof(string), typeof(AlarmsHeaderView), new FrameworkPropertyMetadata("Header"));

    public AlarmsHeaderView()
    {
        InitializeComponent();
    }
}
