/*
 * Code-behind for a toolbar user control; the constructor only loads the control's declared
 * content.
 */
using System.Windows.Controls;

namespace Trainer.Faceplates.Base.View
{
    /// <summary>
    /// Логика взаимодействия для CustomValve01ToolbarView.xaml
    /// </summary>
    public partial class CustomValve01ToolbarView : UserControl  
    {
        public CustomValve01ToolbarView()
        {
            InitializeComponent();
        }
    }
}
