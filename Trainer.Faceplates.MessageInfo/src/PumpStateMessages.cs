/*
 * Holds the running and stopped captions for a pump, both teal with white text by default, and can
 * duplicate itself through Copy.
 */
using System;
using System.Windows.Media;

namespace Trainer.Faceplates.MessageInfo
{
    [Serializable]
    public sealed class PumpStateMessages
    {
        /// <summary>
        /// Сообщение, когда насос запущен.
        /// </summary>
        public MessageViewInfo WorkingMessage { get; init; }

        /// <summary>
        /// Сообщение, когда насос остановлен.
        /// </summary>
        public MessageViewInfo StoppedMessage { get; init; }

        /// <summary>
        /// Создает новый объект <see cref="PumpStateMessages"/>.
        /// </summary>
        public PumpStateMessages()
        {
            WorkingMessage = new MessageViewInfo("Запущен",
                                                 Colors.Teal.ToString(),
                                                 Colors.White.ToString());

            StoppedMessage = new MessageViewInfo("Остановлен",
                                                 Colors.Teal.ToString(),
                                                 Colors.White.ToString());
        }

        public PumpStateMessages Copy()
        {
            // The null-conditional calls keep a null message null in the copy instead of throwing;
            // every other message becomes a new object.
            return new PumpStateMessages
            {
                WorkingMessage = WorkingMessage?.Copy(),
                StoppedMessage = StoppedMessage?.Copy()
            };
        }
    }
}
