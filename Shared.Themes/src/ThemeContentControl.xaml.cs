/*
 * Partial class paired with the XAML markup, adding no behavior beyond building it.
 */
using System.Windows;
using System.Windows.Controls;

namespace Shared.Themes
{
    /// <summary>
    /// ThemeContentControl.xaml の相互作用ロジック
    /// </summary>
    public partial class ThemeContentControl : UserControl
    {
        public ThemeContentControl()
        {
            // Generated from the XAML; without this call the markup's content is never built.
            InitializeComponent();
        }
    }
}
