/*
 * Holds the pump command captions for run, no command and stop, all teal with white text by
 * default, and produces independent duplicates through Copy.
 */
using System;
using System.Windows.Media;

namespace Trainer.Faceplates.MessageInfo
{
    [Serializable]
    public sealed class PumpCommandMessages
    {
        /// <summary>
        /// Сообщение для команды пуска насоса.
        /// </summary>
        public MessageViewInfo CmdRunMessage { get; init; }

        /// <summary>
        /// Сообщение для отсутствия команды управления.
        /// </summary>
        public MessageViewInfo NoCmdMessage { get; init; }

        /// <summary>
        /// Сообщение для команды остановка насоса.
        /// </summary>
        public MessageViewInfo CmdStopMessage { get; init; }

        /// <summary>
        /// Создает новый объект <see cref="PumpCommandMessages"/>.
        /// </summary>
        public PumpCommandMessages()
        {
            // All three defaults share one color scheme; only the text separates the commands.
            CmdRunMessage = new MessageViewInfo("Пуск",
                                                Colors.Teal.ToString(),
                                                Colors.White.ToString());

            NoCmdMessage = new MessageViewInfo("Нет команды",
                                               Colors.Teal.ToString(),
                                               Colors.White.ToString());

            CmdStopMessage = new MessageViewInfo("Стоп",
                                                 Colors.Teal.ToString(),
                                                 Colors.White.ToString());
        }

        public PumpCommandMessages Copy()
        {
            // Each property is copied with a direct call, so all three must be non-null or Copy
            // throws NullReferenceException. The default instances the constructor creates first
            // are discarded.
            return new PumpCommandMessages
            {
                CmdRunMessage = CmdRunMessage.Copy(),
                NoCmdMessage = NoCmdMessage.Copy(),
                CmdStopMessage = CmdStopMessage.Copy()
            };
        }
    }
}
