/*
 * Mirrors ValveCommandMessages with MessageViewInfoViewModelDesign items for the open, close and
 * stop captions in teal with white text. Its properties are get-only, so these constructor values
 * cannot be replaced by an object initializer.
 */
using Trainer.Faceplates.MessageInfo.ViewModel.Design;


namespace Trainer.Faceplates.MessageInfo.ViewModel
{
    /// <summary>
    /// Has no Copy and no tie to ValveCommandMessages; the defaults of the two classes have to be
    /// kept alike by hand.
    /// </summary>
    public sealed class ValveCommandMessagesViewModelDesign
    {
        /// <summary>
        /// Сообщение для команды открытия клапана.
        /// </summary>
        public MessageViewInfoViewModelDesign CmdOpenMessage { get; }

        /// <summary>
        /// Сообщение для команды закрытия клапана.
        /// </summary>
        public MessageViewInfoViewModelDesign CmdCloseMessage { get; }

        /// <summary>
        /// Сообщение для команды остановки клапана.
        /// </summary>
        public MessageViewInfoViewModelDesign CmdStopMessage { get; }

        /// <summary>
        /// This constructor is the only place the three properties are set, and each instance gets
        /// its own items.
        /// </summary>
        public ValveCommandMessagesViewModelDesign()
        {
            // Named arguments guard against swapping the two color strings, which share a type and
            // would compile either way.
            CmdOpenMessage = new MessageViewInfoViewModelDesign(
                                                                message: "Открыть",
                                                                backgroundColor: System.Windows.Media.Colors.Teal.ToString(),
                                                                foregroundColor: System.Windows.Media.Colors.White.ToString()
                                                               );

            CmdCloseMessage = new MessageViewInfoViewModelDesign(
                                                                 message: "Закрыть",
                                                                 backgroundColor: System.Windows.Media.Colors.Teal.ToString(),
                                                                 foregroundColor: System.Windows.Media.Colors.White.ToString()
                                                                );

            CmdStopMessage = new MessageViewInfoViewModelDesign(
                                                                message: "Стоп",
                                                                backgroundColor: System.Windows.Media.Colors.Teal.ToString(),
                                                                foregroundColor: System.Windows.Media.Colors.White.ToString()
                                                               );
        }
    }
}
