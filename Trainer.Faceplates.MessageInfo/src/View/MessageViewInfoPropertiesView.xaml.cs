/*
 * Code-behind for a user control that only builds its visual tree from its paired markup.
 */
using System.Windows.Controls;

namespace Trainer.Faceplates.MessageInfo.View
{
    public partial class MessageViewInfoPropertiesView : UserControl
    {
        public MessageViewInfoPropertiesView()
        {
            // Loads the markup-defined content; without this call the control would stay blank.
            InitializeComponent();
        }
    }
}
