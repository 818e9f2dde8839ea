/*
 * Mirrors ValveStateMessages with MessageViewInfoViewModelDesign items for the opened,
 * intermediate and closed captions, all with a teal background and white text, and has no Copy.
 */
using Trainer.Faceplates.MessageInfo.ViewModel.Design;


namespace Trainer.Faceplates.MessageInfo.ViewModel
{
    /// <summary>
    /// Unlike ValveCommandMessagesViewModelDesign, its properties are init-only, so an object
    /// initializer may replace any of the three items after this constructor runs.
    /// </summary>
    public sealed class ValveStateMessagesViewModelDesign
    {
        /// <summary>
        /// Сообщение, когда клапан открыт.
        /// </summary>
        public MessageViewInfoViewModelDesign OpenedMessage { get; init; }

        /// <summary>
        /// Сообщение, когда клапан в промежуточном состояние.
        /// </summary>
        public MessageViewInfoViewModelDesign IntermediateMessage { get; init; }

        /// <summary>
        /// Сообщение, когда клапан закрыт.
        /// </summary>
        public MessageViewInfoViewModelDesign ClosedMessage { get; init; }

        /// <summary>
        /// Sets all three properties, so a plain new instance has no null message.
        /// </summary>
        public ValveStateMessagesViewModelDesign()
        {
            OpenedMessage = new MessageViewInfoViewModelDesign(
                                                                message: "Открыт",
                                                                backgroundColor: System.Windows.Media.Colors.Teal.ToString(),
                                                                foregroundColor: System.Windows.Media.Colors.White.ToString()
                                                               );

            // Same text as ValveStateMessages.IntermediateMessage; editing one leaves the other
            // unchanged.
            IntermediateMessage = new MessageViewInfoViewModelDesign(
                                                                     message: "Промежуточное",
                                                                     backgroundColor: System.Windows.Media.Colors.Teal.ToString(),
                                                                     foregroundColor: System.Windows.Media.Colors.White.ToString()
                                                                    );

            ClosedMessage = new MessageViewInfoViewModelDesign(
                                                               message: "Закрыт",
                                                               backgroundColor: System.Windows.Media.Colors.Teal.ToString(),
                                                               foregroundColor: System.Windows.Media.Colors.White.ToString()
                                                              );
        }
    }
}
