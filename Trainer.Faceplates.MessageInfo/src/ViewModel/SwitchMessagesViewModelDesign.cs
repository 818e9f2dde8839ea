/*
 * Mirrors SwitchMessages with MessageViewInfoViewModelDesign items plus a HeaderName string. The
 * parameterless constructor builds the discrete switch default, red for the on state and teal for
 * the off state. Each static factory creates that default under a chosen header and then rewrites
 * both captions with teal-on-white texts. Most factory texts match the SwitchMessages factories,
 * though BlockCommand uses shorter captions than BlockCommandMessages, and some names differ, such
 * as Imitation and Power.
 */
using System.Windows.Media;

using Trainer.Faceplates.MessageInfo.ViewModel.Design;


namespace Trainer.Faceplates.MessageInfo.ViewModel
{
    /// <summary>
    /// Not [Serializable] and has no Copy, unlike SwitchMessages.
    /// </summary>
    public sealed class SwitchMessagesViewModelDesign
    {
        /// <summary>
        /// Header text for the on/off pair; the factories set it through the one-argument
        /// constructor.
        /// </summary>
        public string HeaderName { get; init; }

        public MessageViewInfoViewModelDesign OnMessage { get; init; }

        public MessageViewInfoViewModelDesign OffMessage { get; init; }

        /// <summary>
        /// Chains to the parameterless constructor first, so both messages and the default header
        /// exist before HeaderName is overwritten. For example, Power() ends with HeaderName set to
        /// "Питание" while the red on-message from the constructor stays in place until the
        /// factory's initializer rewrites it.
        /// </summary>
        public SwitchMessagesViewModelDesign(string headerName) : this()
        {
            HeaderName = headerName;
        }

        public SwitchMessagesViewModelDesign()
        {
            // Default header, replaced whenever the one-argument constructor is used.
            HeaderName = "Срабатывание дискретного переключателя";

            // The factories depend on this object existing. Their nested initializers set
            // properties on it instead of creating a new item, so leaving it null would make them
            // throw NullReferenceException.
            OnMessage = new MessageViewInfoViewModelDesign(message: "Срабатывание",
                                                           backgroundColor: Colors.Red.ToString(),
                                                           foregroundColor: Colors.White.ToString());

            OffMessage = new MessageViewInfoViewModelDesign(message: "В норме",
                                                            backgroundColor: Colors.Teal.ToString(),
                                                            foregroundColor: Colors.White.ToString());
        }


        public static SwitchMessagesViewModelDesign Imitation()
        {
            // The nested initializer OnMessage = { ... } assigns no new object. It sets Message
            // and both colors on the item the constructor made, which is how the default red
            // on-color becomes teal.
            return new SwitchMessagesViewModelDesign(headerName: "Имитация")
            {
                OnMessage = { Message = "Имитация", BackgroundColor = Colors.Teal.ToString(), ForegroundColor = Colors.White.ToString() },
                OffMessage = { Message = "Без имитации", BackgroundColor = Colors.Teal.ToString(), ForegroundColor = Colors.White.ToString() }
            };
        }

        /// <summary>
        /// Same header as Imitation but different captions, so the header alone does not tell the
        /// two apart.
        /// </summary>
        public static SwitchMessagesViewModelDesign SwitchImitationMessages()
        {
            return new SwitchMessagesViewModelDesign(headerName: "Имитация")
            {
                OnMessage = { Message = "Включена", BackgroundColor = Colors.Teal.ToString(), ForegroundColor = Colors.White.ToString() },
                OffMessage = { Message = "Отключена", BackgroundColor = Colors.Teal.ToString(), ForegroundColor = Colors.White.ToString() }
            };
        }

        /// <summary>
        /// These captions are shorter than the ones SwitchMessages.BlockCommandMessages sets for
        /// the same pair.
        /// </summary>
        public static SwitchMessagesViewModelDesign BlockCommand()
        {
            return new SwitchMessagesViewModelDesign(headerName: "Блокировка")
            {
                OnMessage = { Message = "Блокировка", BackgroundColor = Colors.Teal.ToString(), ForegroundColor = Colors.White.ToString() },
                OffMessage = { Message = "Без блокировки", BackgroundColor = Colors.Teal.ToString(), ForegroundColor = Colors.White.ToString() }
            };
        }

        public static SwitchMessagesViewModelDesign Power()
        {
            return new SwitchMessagesViewModelDesign(headerName: "Питание")
            {
                OnMessage = { Message = "Питание", BackgroundColor = Colors.Teal.ToString(), ForegroundColor = Colors.White.ToString() },
                OffMessage = { Message = "Без питания", BackgroundColor = Colors.Teal.ToString(), ForegroundColor = Colors.White.ToString() }
            };
        }

        /// <summary>
        /// Shares the header with Dso02StateMessages; only the captions differ.
        /// </summary>
        public static SwitchMessagesViewModelDesign Dso01StateMessages()
        {
            return new SwitchMessagesViewModelDesign(headerName: "Управление")
            {
                OnMessage = { Message = "Установлен", BackgroundColor = Colors.Teal.ToString(), ForegroundColor = Colors.White.ToString() },
                OffMessage = { Message = "Снят", BackgroundColor = Colors.Teal.ToString(), ForegroundColor = Colors.White.ToString() }
            };
        }

        public static SwitchMessagesViewModelDesign Dso02StateMessages()
        {
            return new SwitchMessagesViewModelDesign(headerName: "Управление")
            {
                OnMessage = { Message = "Включен", BackgroundColor = Colors.Teal.ToString(), ForegroundColor = Colors.White.ToString() },
                OffMessage = { Message = "Отключен", BackgroundColor = Colors.Teal.ToString(), ForegroundColor = Colors.White.ToString() }
            };
        }

        public static SwitchMessagesViewModelDesign DsoCommandMessages()
        {
            return new SwitchMessagesViewModelDesign(headerName: "Команды управления")
            {
                OnMessage = { Message = "Установить", BackgroundColor = Colors.Teal.ToString(), ForegroundColor = Colors.White.ToString() },
                OffMessage = { Message = "Снять", BackgroundColor = Colors.Teal.ToString(), ForegroundColor = Colors.White.ToString() }
            };
        }

        /// <summary>
        /// SafeModeMessages and DsoModeMessages share the header and the on-caption; only the
        /// off-caption differs.
        /// </summary>
        public static SwitchMessagesViewModelDesign SafeModeMessages()
        {
            return new SwitchMessagesViewModelDesign(headerName: "Режимы")
            {
                OnMessage = { Message = "В работе", BackgroundColor = Colors.Teal.ToString(), ForegroundColor = Colors.White.ToString() },
                OffMessage = { Message = "Откл. из техпроц.", BackgroundColor = Colors.Teal.ToString(), ForegroundColor = Colors.White.ToString() }
            };
        }

        public static SwitchMessagesViewModelDesign DsoModeMessages()
        {
            return new SwitchMessagesViewModelDesign(headerName: "Режимы")
            {
                OnMessage = { Message = "В работе", BackgroundColor = Colors.Teal.ToString(), ForegroundColor = Colors.White.ToString() },
                OffMessage = { Message = "Отключен", BackgroundColor = Colors.Teal.ToString(), ForegroundColor = Colors.White.ToString() }
            };
        }

        /// <summary>
        /// The off-caption ends the text in the same way SwitchMessages.DeblockAccessMessages does,
        /// so the two stay alike.
        /// </summary>
        public static SwitchMessagesViewModelDesign DeblockAccessMessages()
        {
            return new SwitchMessagesViewModelDesign(headerName: "Доступность деблокировки")
            {
                OnMessage = { Message = "Возможна", BackgroundColor = Colors.Teal.ToString(), ForegroundColor = Colors.White.ToString() },
                OffMessage = { Message = "Не возможна", BackgroundColor = Colors.Teal.ToString(), ForegroundColor = Colors.White.ToString() }
            };
        }

        /// <summary>
        /// Same captions as SwitchMessages.TurnOnOffCommandMessages, under a header of its own.
        /// </summary>
        public static SwitchMessagesViewModelDesign TurnOnOffCommandMessages()
        {
            return new SwitchMessagesViewModelDesign(headerName: "Отключение")
            {
                OnMessage = { Message = "Включить", BackgroundColor = Colors.Teal.ToString(), ForegroundColor = Colors.White.ToString() },
                OffMessage = { Message = "Отключить", BackgroundColor = Colors.Teal.ToString(), ForegroundColor = Colors.White.ToString() }
            };
        }
    }
}
