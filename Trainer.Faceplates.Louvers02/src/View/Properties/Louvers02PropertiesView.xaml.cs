/*
 * WPF user control under the Properties namespace; its constructor only loads the markup-declared
 * content.
 */
using System.Windows.Controls;
namespace Trainer.Faceplates.Louvers02.View.Properties
{
    public partial class Louvers02PropertiesView : UserControl
    {
        public Louvers02PropertiesView()
        {
            InitializeComponent();
        }
    }
}
