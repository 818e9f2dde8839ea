/*
 * Mirrors PumpCommandMessages with MessageViewInfoViewModelDesign items that hold the same run,
 * no-command and stop captions in teal with white text. It has no Copy, and each instance gets
 * fresh items from its constructor.
 */
using Trainer.Faceplates.MessageInfo.ViewModel.Design;


namespace Trainer.Faceplates.MessageInfo.ViewModel
{
    public sealed class PumpCommandMessagesViewModelDesign
    {
        /// <summary>
        /// Сообщение для команды пуска насоса.
        /// </summary>
        public MessageViewInfoViewModelDesign CmdRunMessage { get; init; }

        /// <summary>
        /// Сообщение для отсутствия команды управления.
        /// </summary>
        public MessageViewInfoViewModelDesign NoCmdMessage { get; init; }

        /// <summary>
        /// Сообщение для команды остановка насоса.
        /// </summary>
        public MessageViewInfoViewModelDesign CmdStopMessage { get; init; }

        /// <summary>
        /// Every property is set here, so a plain new instance never has a null message. An object
        /// initializer can still replace one, including with null.
        /// </summary>
        public PumpCommandMessagesViewModelDesign()
        {
            // Same text and colors as PumpCommandMessages.CmdRunMessage; the two classes are kept
            // alike only by hand.
            CmdRunMessage = new MessageViewInfoViewModelDesign(
                                                                message: "Пуск",
                                                                backgroundColor: System.Windows.Media.Colors.Teal.ToString(),
                                                                foregroundColor: System.Windows.Media.Colors.White.ToString()
                                                               );

            NoCmdMessage = new MessageViewInfoViewModelDesign(
                                                               message: "Нет команды",
                                                               backgroundColor: System.Windows.Media.Colors.Teal.ToString(),
                                                               foregroundColor: System.Windows.Media.Colors.White.ToString()
                                                              );

            // The stop text matches ValveCommandMessagesViewModelDesign.CmdStopMessage, yet each
            // class builds its own item.
            CmdStopMessage = new MessageViewInfoViewModelDesign(
                                                                 message: "Стоп",
                                                                 backgroundColor: System.Windows.Media.Colors.Teal.ToString(),
                                                                 foregroundColor: System.Windows.Media.Colors.White.ToString()
                                                                );
        }
    }
}
