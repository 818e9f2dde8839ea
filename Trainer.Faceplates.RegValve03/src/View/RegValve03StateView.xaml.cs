/*
 * Plain WPF user control: the constructor loads the XAML-defined visual tree and adds no handlers
 * or state of its own.
 */
using DataAccess.CommonBinding;
using System.Windows;
using System.Windows.Controls;
using DataAccess.Interfaces;
using Trainer.CustomEventArgs;
using Trainer.Faceplates.Base;

namespace Trainer.Faceplates.RegValve03.View
{
    /// <summary>
    /// Interaction logic for RegValve03StateView.xaml
    /// </summary>
    public partial class RegValve03StateView : UserControl
    {
        public RegValve03StateView()
        {
            InitializeComponent();
        }
    }
}
