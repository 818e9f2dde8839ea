/*
 * Code-behind for a user control; the constructor only loads the control's declared content and
 * adds no logic.
 */
using System.Windows.Controls;

namespace Trainer.Faceplates.Base.View
{
    /// <summary>
    /// Логика взаимодействия для ChangeCommandView_UPN.xaml
    /// </summary>
    public partial class ChangeCommandView_UPN : UserControl  
    {
        public ChangeCommandView_UPN()
        {
            InitializeComponent();
        }
    }
}
