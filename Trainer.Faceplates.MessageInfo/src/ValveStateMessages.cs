/*
 * Holds the opened, intermediate and closed captions for a valve, all teal with white text by
 * default. Copy returns a duplicate that shares no MessageViewInfo instances with the source.
 */
using System;
using System.Windows.Media;


namespace Trainer.Faceplates.MessageInfo
{
    [Serializable]
    public sealed class ValveStateMessages
    {
        /// <summary>
        /// Сообщение, когда клапан открыт.
        /// </summary>
        public MessageViewInfo OpenedMessage { get; init; }

        /// <summary>
        /// Сообщение, когда клапан в промежуточном состояние.
        /// </summary>
        public MessageViewInfo IntermediateMessage { get; init; }

        /// <summary>
        /// Сообщение, когда клапан закрыт.
        /// </summary>
        public MessageViewInfo ClosedMessage { get; init; }

        /// <summary>
        /// Создает новый объект <see cref="ValveStateMessages"/>.
        /// </summary>
        public ValveStateMessages()
        {
            OpenedMessage = new MessageViewInfo("Открыт",
                                                Colors.Teal.ToString(),
                                                Colors.White.ToString());

            // Intermediate uses the same colors as the other two states, so only its text sets it
            // apart.
            IntermediateMessage = new MessageViewInfo("Промежуточное",
                                                      Colors.Teal.ToString(),
                                                      Colors.White.ToString());

            ClosedMessage = new MessageViewInfo("Закрыт",
                                                Colors.Teal.ToString(),
                                                Colors.White.ToString());
        }

        public ValveStateMessages Copy()
        {
            // The three defaults the constructor creates are replaced here. Null-conditional calls
            // carry a null message over as null instead of throwing NullReferenceException.
            return new ValveStateMessages
            {
                OpenedMessage = OpenedMessage?.Copy(),
                IntermediateMessage = IntermediateMessage?.Copy(),
                ClosedMessage = ClosedMessage?.Copy()
            };
        }
    }
}
