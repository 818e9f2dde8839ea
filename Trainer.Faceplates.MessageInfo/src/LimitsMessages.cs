/*
 * Groups the four limit captions shown for a measured value, two upper (HiHi, Hi) and two lower
 * (Lo, LoLo), each a MessageViewInfo with caption text plus background and foreground color
 * strings. The constructor fills all four with fixed defaults: red with white text for the outer
 * pair and yellow with black text for the inner pair. Copy builds a duplicate whose messages are
 * new objects.
 */
using System;
using System.Windows.Media;

namespace Trainer.Faceplates.MessageInfo
{
    /// <summary>
    /// Marked for runtime serialization; the MessageViewInfo instances it holds are marked
    /// [Serializable] as well, so the whole graph can be serialized.
    /// </summary>
    [Serializable]
    public sealed class LimitsMessages
    {
        /// <summary>
        /// Init-only: the reference can be replaced only in an object initializer, but the
        /// MessageViewInfo it points to stays mutable through its setters.
        /// </summary>
        public MessageViewInfo HiHiMessage { get; init; }

        public MessageViewInfo HiMessage { get; init; }

        public MessageViewInfo LoMessage { get; init; }

        public MessageViewInfo LoLoMessage { get; init; }

        /// <summary>
        /// Создает новый объект <see cref="LimitsMessages"/>.
        /// </summary>
        public LimitsMessages()
        {
            HiHiMessage = new MessageViewInfo(message: "Верхний аварийный предел",
                                              backgroundColor: Colors.Red.ToString(),
                                              foregroundColor: Colors.White.ToString());

            HiMessage = new MessageViewInfo(message: "Верхний предупредительный предел",
                                            backgroundColor: Colors.Yellow.ToString(),
                                            foregroundColor: Colors.Black.ToString());

            LoMessage = new MessageViewInfo(message: "Нижний предупредительный предел",
                                            backgroundColor: Colors.Yellow.ToString(),
                                            foregroundColor: Colors.Black.ToString());

            LoLoMessage = new MessageViewInfo(message: "Нижний аварийный предел",
                                              backgroundColor: Colors.Red.ToString(),
                                              foregroundColor: Colors.White.ToString());
        }

        public LimitsMessages Copy()
        {
            // The initializer runs the parameterless constructor first, creating four default
            // messages, and then overwrites each one. A null source property stays null in the
            // copy because of the null-conditional call.
            return new LimitsMessages
            {
                HiHiMessage = HiHiMessage?.Copy(),
                HiMessage = HiMessage?.Copy(),
                LoMessage = LoMessage?.Copy(),
                LoLoMessage = LoLoMessage?.Copy()
            };
        }
    }
}
