/*
 * Holds one caption and its display colors as plain strings; the message collections in this
 * namespace build and duplicate it. Colors are stored as the text that WPF Color.ToString returns
 * rather than as Color or Brush objects, so the type keeps no WPF object references. The three
 * static factories give the event, alarm and warning color schemes.
 */
using System;
using System.Windows.Media;

namespace Trainer.Faceplates.MessageInfo
{
    [Serializable]
    public sealed class MessageViewInfo
    {
        public string Message { get; set; }

        public string BackgroundColor { get; set; }

        public string ForegroundColor { get; set; }

        /// <summary>
        /// The parameterless form gives an empty caption with the teal background and white text,
        /// the same colors EventDefault uses.
        /// </summary>
        public MessageViewInfo()
        {
            Message = string.Empty;
            BackgroundColor = Colors.Teal.ToString();
            ForegroundColor = Colors.White.ToString();
        }

        /// <summary>
        /// Stores the arguments exactly as given, with no null or format check; a color string is
        /// not parsed here, so a bad value only shows up where it is later used.
        /// </summary>
        public MessageViewInfo(string message,
                               string backgroundColor,
                               string foregroundColor)
        {
            Message = message;
            BackgroundColor = backgroundColor;
            ForegroundColor = foregroundColor;
        }

        /// <summary>
        /// Copies the three string references. Strings are immutable, so the result shares no
        /// mutable state with the source, and editing one instance never changes the other.
        /// </summary>
        public MessageViewInfo Copy()
        {
            return new MessageViewInfo(Message,
                                       BackgroundColor,
                                       ForegroundColor);
        }

        /// <summary>
        /// Стандартное сообщение для события.
        /// </summary>
        /// <param name="message">Текст сообщения</param>
        public static MessageViewInfo EventDefault(string message)
        {
            return new MessageViewInfo(
                                        message: message,
                                        backgroundColor: Colors.Teal.ToString(),
                                        foregroundColor: Colors.White.ToString()
                                      );
        }

        /// <summary>
        /// Стандартное сообщение для аварии.
        /// </summary>
        /// <param name="message">Текст сообщения</param>
        public static MessageViewInfo AlarmDefault(string message)
        {
            // Red background with white text, the same scheme LimitsMessages uses for its HiHi and
            // LoLo captions.
            return new MessageViewInfo(
                                        message: message,
                                        backgroundColor: Colors.Red.ToString(),
                                        foregroundColor: Colors.White.ToString()
                                      );
        }

        /// <summary>
        /// Стандартное сообщение для предупреждения.
        /// </summary>
        /// <param name="message">Текст сообщения</param>
        public static MessageViewInfo WarningDefault(string message)
        {
            // Yellow background with black text, the same scheme LimitsMessages uses for its Hi
            // and Lo captions.
            return new MessageViewInfo(
                                        message: message,
                                        backgroundColor: Colors.Yellow.ToString(),
                                        foregroundColor: Colors.Black.ToString()
                                      );
        }
    }
}
