/*
 * User control whose constructor only loads its XAML-defined content; it holds no state or event
 * handlers in code.
 */
using System.Windows;
using System.Windows.Controls;
using Trainer.Faceplates.Base;

namespace Trainer.Faceplates.RegValve03.View
{
    /// <summary>
    /// Interaction logic for RegValve03TrendsView.xaml
    /// </summary>
    public partial class RegValve03TrendsView : UserControl
    {
        public RegValve03TrendsView()
        {
            InitializeComponent();
        }
    }
}
