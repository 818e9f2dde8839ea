/*
 * Holds six mode captions, named Man, Auto, Cas, Remote, Local and Detach, each a MessageViewInfo.
 * The constructor gives all six a teal background with white text, so the modes differ only by
 * their text until a caller replaces them. Copy returns a duplicate whose messages are new
 * objects.
 */
using System;
using System.Windows.Media;

namespace Trainer.Faceplates.MessageInfo
{
    [Serializable]
    public sealed class ModeMessages
    {
        /// <summary>
        /// Init-only reference; the object it points to can still be edited through its settable
        /// properties.
        /// </summary>
        public MessageViewInfo ManMessage { get; init; }

        public MessageViewInfo AutoMessage { get; init; }

        public MessageViewInfo CasMessage { get; init; }

        public MessageViewInfo RemoteMessage { get; init; }

        public MessageViewInfo LocalMessage { get; init; }

        public MessageViewInfo DetachMessage { get; init; }

        /// <summary>
        /// Создает новый объект <see cref="ModeMessages"/>.
        /// </summary>
        public ModeMessages()
        {
            // Positional arguments follow the MessageViewInfo constructor order: message, then
            // background, then foreground. Swapping the two color strings would still compile.
            ManMessage = new MessageViewInfo("Режим РУЧНОЙ",
                                             Colors.Teal.ToString(),
                                             Colors.White.ToString());

            AutoMessage = new MessageViewInfo("Режим АВТО",
                                              Colors.Teal.ToString(),
                                              Colors.White.ToString());

            CasMessage = new MessageViewInfo("Режим КАС.",
                                             Colors.Teal.ToString(),
                                             Colors.White.ToString());

            RemoteMessage = new MessageViewInfo("Режим ДИСТ.",
                                                Colors.Teal.ToString(),
                                                Colors.White.ToString());

            LocalMessage = new MessageViewInfo("Режим МЕСТНЫЙ",
                                               Colors.Teal.ToString(),
                                               Colors.White.ToString());

            // Detach uses the same teal scheme as the mode captions, so only its text sets it
            // apart.
            DetachMessage = new MessageViewInfo("ОТКЛЮЧИТЬ",
                                                Colors.Teal.ToString(),
                                                Colors.White.ToString());
        }

        public ModeMessages Copy()
        {
            // Runs the constructor first, which creates six defaults that are then replaced. The
            // null-conditional calls let a null source property come through as null instead of
            // throwing.
            return new ModeMessages()
            {
                ManMessage = ManMessage?.Copy(),
                AutoMessage = AutoMessage?.Copy(),
                CasMessage = CasMessage?.Copy(),
                RemoteMessage = RemoteMessage?.Copy(),
                LocalMessage = LocalMessage?.Copy(),
                DetachMessage = DetachMessage?.Copy()
            };
        }
    }
}
