/*
 * Mirrors PumpStateMessages with MessageViewInfoViewModelDesign items for the running and stopped
 * captions, teal with white text, and has no Copy.
 */
using Trainer.Faceplates.MessageInfo.ViewModel.Design;


namespace Trainer.Faceplates.MessageInfo.ViewModel
{
    public sealed class PumpStateMessagesViewModelDesign
    {
        /// <summary>
        /// Сообщение, когда насос запущен.
        /// </summary>
        public MessageViewInfoViewModelDesign WorkingMessage { get; init; }

        /// <summary>
        /// Сообщение, когда насос остановлен.
        /// </summary>
        public MessageViewInfoViewModelDesign StoppedMessage { get; init; }

        /// <summary>
        /// Both init-only properties are set here, so a caller's object initializer, which runs
        /// afterwards, overrides these defaults.
        /// </summary>
        public PumpStateMessagesViewModelDesign()
        {
            WorkingMessage = new MessageViewInfoViewModelDesign(
                                                                 message: "Запущен",
                                                                 backgroundColor: System.Windows.Media.Colors.Teal.ToString(),
                                                                 foregroundColor: System.Windows.Media.Colors.White.ToString()
                                                                );

            StoppedMessage = new MessageViewInfoViewModelDesign(
                                                                 message: "Остановлен",
                                                                 backgroundColor: System.Windows.Media.Colors.Teal.ToString(),
                                                                 foregroundColor: System.Windows.Media.Colors.White.ToString()
                                                                );
        }
    }
}
