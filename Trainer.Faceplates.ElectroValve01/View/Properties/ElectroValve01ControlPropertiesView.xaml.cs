/*
 * Backs the properties editor view, a plain user control whose content and layout come from its
 * markup.
 */
using System.Windows.Controls;

namespace Trainer.Faceplates.ElectroValve01.View.Properties
{
    /// <summary>
    /// Interaction logic for ElectroValve01ControlPropertiesView.xaml
    /// </summary>
    public partial class ElectroValve01ControlPropertiesView : UserControl
    {
        public ElectroValve01ControlPropertiesView()
        {
            // Without this call the control shows nothing.
            InitializeComponent();
        }
    }
}
