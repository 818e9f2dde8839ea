/*
 * WPF user control whose only behavior is loading its layout from the paired XAML markup.
 */
using System.Windows;
using System.Windows.Controls;
using DataAccess.Interfaces;
using Trainer.CustomEventArgs;

namespace Trainer.Faceplates.RegValve03.View.Properties
{
    /// <summary>
    /// Interaction logic for RegValve03ControlPropertiesView.xaml
    /// </summary>
    public partial class RegValve03ControlPropertiesView : UserControl
    {
        public RegValve03ControlPropertiesView()
        {
            // Builds the visual tree and wires up the named fields, which stay null until this
            // call returns.
            InitializeComponent();
        }
    }
}
