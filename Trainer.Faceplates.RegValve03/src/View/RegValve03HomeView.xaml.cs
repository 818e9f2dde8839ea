/*
 * Code-behind that only constructs the control; everything it displays is defined in XAML, and any
 * bindings there resolve against the DataContext it receives.
 */
using System.Windows;
using System.Windows.Controls;
using DataAccess.Interfaces;
using Trainer.CustomEventArgs;
using Trainer.Faceplates.Base;
using DataAccess.CommonBinding;

namespace Trainer.Faceplates.RegValve03.View
{
    /// <summary>
    /// Interaction logic for RegValve03HomeView.xaml
    /// </summary>
    public partial class RegValve03HomeView : UserControl
    {
        public RegValve03HomeView()
        {
            InitializeComponent();
        }
    }
}
