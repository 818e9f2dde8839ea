/*
 * Mirrors ModeMessages with MessageViewInfoViewModelDesign items that hold the same six captions,
 * all with a teal background and white text. The properties are get-only, so their values can be
 * set only by this constructor and never by an object initializer.
 */
using Trainer.Faceplates.MessageInfo.ViewModel.Design;


namespace Trainer.Faceplates.MessageInfo.ViewModel
{
    /// <summary>
    /// Has no Copy and no link back to ModeMessages; changing a caption in ModeMessages does not
    /// change this class.
    /// </summary>
    public sealed class ModeMessagesViewModelDesign
    {
        /// <summary>
        /// Get-only auto-property, assignable only in the constructor; the reference is fixed after
        /// construction.
        /// </summary>
        public MessageViewInfoViewModelDesign ManMessage { get; }

        public MessageViewInfoViewModelDesign AutoMessage { get; }

        public MessageViewInfoViewModelDesign CasMessage { get; }

        public MessageViewInfoViewModelDesign RemoteMessage { get; }

        public MessageViewInfoViewModelDesign LocalMessage { get; }

        public MessageViewInfoViewModelDesign DetachMessage { get; }

        public ModeMessagesViewModelDesign()
        {
            // Named arguments keep message, background and foreground apart. Both color arguments
            // are strings, so swapping them would compile without any error.
            ManMessage = new MessageViewInfoViewModelDesign(
                                                            message: "Режим РУЧНОЙ",
                                                            backgroundColor: System.Windows.Media.Colors.Teal.ToString(),
                                                            foregroundColor: System.Windows.Media.Colors.White.ToString()
                                                           );

            AutoMessage = new MessageViewInfoViewModelDesign(
                                                            message: "Режим АВТО",
                                                            backgroundColor: System.Windows.Media.Colors.Teal.ToString(),
                                                            foregroundColor: System.Windows.Media.Colors.White.ToString()
                                                            );

            CasMessage = new MessageViewInfoViewModelDesign(
                                                            message: "Режим КАС.",
                                                            backgroundColor: System.Windows.Media.Colors.Teal.ToString(),
                                                            foregroundColor: System.Windows.Media.Colors.White.ToString()
                                                           );

            RemoteMessage = new MessageViewInfoViewModelDesign(
                                                               message: "Режим ДИСТ.",
                                                               backgroundColor: System.Windows.Media.Colors.Teal.ToString(),
                                                               foregroundColor: System.Windows.Media.Colors.White.ToString()
                                                              );

            LocalMessage = new MessageViewInfoViewModelDesign(
                                                              message: "Режим МЕСТНЫЙ",
                                                              backgroundColor: System.Windows.Media.Colors.Teal.ToString(),
                                                              foregroundColor: System.Windows.Media.Colors.White.ToString()
                                                             );

            // Detach uses the mode colors here as it does in ModeMessages; a text or color change
            // has to be made in both classes to keep them alike.
            DetachMessage = new MessageViewInfoViewModelDesign(
                                                                message: "ОТКЛЮЧИТЬ",
                                                                backgroundColor: System.Windows.Media.Colors.Teal.ToString(),
                                                                foregroundColor: System.Windows.Media.Colors.White.ToString()
                                                              );
        }
    }
}
