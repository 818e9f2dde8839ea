/*
 * Holds the open, close and stop command captions for a valve. The constructor gives each the teal
 * background with white text. Copy produces a duplicate whose three messages are new objects, so
 * edits to one instance never reach the other.
 */
using System;
using System.Windows.Media;

namespace Trainer.Faceplates.MessageInfo
{
    [Serializable]
    public sealed class ValveCommandMessages
    {
        /// <summary>
        /// Сообщение для команды открытия клапана.
        /// </summary>
        public MessageViewInfo CmdOpenMessage { get; init; }

        /// <summary>
        /// Сообщение для команды закрытия клапана.
        /// </summary>
        public MessageViewInfo CmdCloseMessage { get; init; }

        /// <summary>
        /// Сообщение для команды остановки клапана.
        /// </summary>
        public MessageViewInfo CmdStopMessage { get; init; }

        /// <summary>
        /// Создает новый объект <see cref="ValveCommandMessages"/>.
        /// </summary>
        public ValveCommandMessages()
        {
            CmdOpenMessage = new MessageViewInfo("Открыть",
                                                 Colors.Teal.ToString(),
                                                 Colors.White.ToString());

            CmdCloseMessage = new MessageViewInfo("Закрыть",
                                                  Colors.Teal.ToString(),
                                                  Colors.White.ToString());

            // Has the same text as the pump stop command, but it is a separate object, so changing
            // one never affects the other.
            CmdStopMessage = new MessageViewInfo("Стоп",
                                                 Colors.Teal.ToString(),
                                                 Colors.White.ToString());
        }

        public ValveCommandMessages Copy()
        {
            // The parameterless constructor runs before these assignments. A null source message
            // is carried over as null rather than throwing.
            return new ValveCommandMessages
            {
                CmdOpenMessage = CmdOpenMessage?.Copy(),
                CmdCloseMessage = CmdCloseMessage?.Copy(),
                CmdStopMessage = CmdStopMessage?.Copy()
            };
        }
    }
}
