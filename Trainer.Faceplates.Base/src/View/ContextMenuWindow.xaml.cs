/*
 * A WPF window that moves to the mouse cursor each time it is activated. Either menu click closes
 * it, and closing hands activation back to the owner window if one is set.
 */
using System.ComponentModel;
using System.Windows;
using Shared.Helpers;

namespace Trainer.Faceplates.Base.View
{
    public partial class ContextMenuWindow : Window
    {
        public ContextMenuWindow()
        {
            InitializeComponent();
            // Activated fires on every activation, so the window moves to the cursor again each
            // time.
            Activated += ContextMenuWindow_Activated;
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);

            // Without an owner, nothing is activated after the window closes.
            if (Owner != null)
            {
                Owner.Activate();
            }
        }

        private void ContextMenuWindow_Activated(object sender, System.EventArgs e)
        {
            WindowsPosition.MoveToMouseCursor(this);
        }

        /// <summary>
        /// Both click handlers only close the window.
        /// </summary>
        private void ShowFormClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void ShowTrendClick(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
