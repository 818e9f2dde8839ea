/*
 * Backs the properties editor view, a plain user control whose content and layout come from its
 * markup.
 */
using System.Windows.Controls;

namespace Trainer.Faceplates.ElectroValve02.View.Properties
{
    /// <summary>
    /// Interaction logic for ElectroValve02ControlPropertiesView.xaml
    /// </summary>
    public partial class ElectroValve02ControlPropertiesView : UserControl
    {
        public ElectroValve02ControlPropertiesView()
        {
            // Without this call the control shows nothing.
            InitializeComponent();
        }
    }
}
