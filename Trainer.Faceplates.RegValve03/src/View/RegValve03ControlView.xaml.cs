/*
 * WPF user control with no code-behind logic; its content, layout and any bindings are all
 * declared in the paired XAML.
 */
using System.Windows;
using System.Windows.Controls;
using DataAccess.Interfaces;
using Trainer.CustomEventArgs;
using Trainer.Faceplates.Base;

namespace Trainer.Faceplates.RegValve03.View
{
    /// <summary>
    /// Interaction logic for RegValve03ControlView.xaml
    /// </summary>
    public partial class RegValve03ControlView : UserControl
    {
        public RegValve03ControlView()
        {
            InitializeComponent();
        }
    }
}
