using System;
using System.Windows.Media;

namespace Trainer.Faceplates.MessageInfo
{
    [Serializable]
    public sealed class SwitchMessages
    {
        public MessageViewInfo OnMessage { get; init; }

        public MessageViewInfo OffMessage { get; init; }

        /// <summary>
        /// Создает новый объект <see cref="SwitchMessages"/>.
        /// </summary>
        public SwitchMessages()
        {
            OnMessage = new MessageViewInfo(message: "Срабатывание",
                                            backgroundColor: Colors.Red.ToString(),
                                            foregroundColor: Colors.White.ToString());

            OffMessage = new MessageViewInfo(message: "В норме",
                                             backgroundColor: Colors.Teal.ToString(),
                                             foregroundColor: Colors.White.ToString());
        }

        public SwitchMessages Copy()
        {
            return new SwitchMessages
            {
                OnMessage = OnMessage.Copy(),
                OffMessage = OffMessage.Copy()
            };
        }

        /// <summary>
        /// Создает новый объект <see cref="SwitchMessages"/> со значениями по умолчанию для режимов имитации.
        /// </summary>
        public static SwitchMessages ImitationMessages()
        {
            return new SwitchMessages
            {
                OnMessage = { Message = "Имитация", BackgroundColor = Colors.Teal.ToString(), ForegroundColor = Colors.White.ToString() },
                OffMessage = { Message = "Без имитации", BackgroundColor = Colors.Teal.ToString(), ForegroundColor = Colors.White.ToString() }
            };
        }

        /// <summary>
        /// Создает новый объект <see cref="SwitchMessages"/> со значениями по умолчанию для включение и отключение режима имитации.
        /// </summary>
        public static SwitchMessages SwitchImitationMessages()
        {
            return new SwitchMessages
            {
                OnMessage = { Message = "Включена", BackgroundColor = Colors.Teal.ToString(), ForegroundColor = Colors.White.ToString() },
                OffMessage = { Message = "Отключена", BackgroundColor = Colors.Teal.ToString(), ForegroundColor = Colors.White.ToString() }
            };
        }

        /// <summary>
        /// Создает новый объект <see cref="SwitchMessages"/> со значениями по умолчанию для питания.
        /// </summary>
        public static SwitchMessages PowerMessages()
        {
            return new SwitchMessages
            {
                OnMessage = { Message = "Питание", BackgroundColor = Colors.Teal.ToString(), ForegroundColor = Colors.White.ToString() },
                OffMessage = { Message = "Без питания", BackgroundColor = Colors.Teal.ToString(), ForegroundColor = Colors.White.ToString() }
            };
        }

        /// <summary>
        /// Создает новый объект <see cref="SwitchMessages"/> со значениями по умолчанию для блокировки.
        /// </summary>
        public static SwitchMessages BlockCommandMessages()
        {
            return new SwitchMessages
            {
                OnMessage = { Message = "Блокировка ПАЗ", BackgroundColor = Colors.Teal.ToString(), ForegroundColor = Colors.White.ToString() },
                OffMessage = { Message = "Без блокировки ПАЗ", BackgroundColor = Colors.Teal.ToString(), ForegroundColor = Colors.White.ToString() }
            };
        }

        /// <summary>
        /// Создает новый объект <see cref="SwitchMessages"/> со значениями по умолчанию для состояния ДСО01.
        /// </summary>
        public static SwitchMessages Dso01StateMessages()
        {
            return new SwitchMessages
            {
                OnMessage = { Message = "Установлен", BackgroundColor = Colors.Teal.ToString(), ForegroundColor = Colors.White.ToString() },
                OffMessage = { Message = "Снят", BackgroundColor = Colors.Teal.ToString(), ForegroundColor = Colors.White.ToString() }
            };
        }

        /// <summary>
        /// Создает новый объект <see cref="SwitchMessages"/> со значениями по умолчанию для состояния ДСО02.
        /// </summary>
        public static SwitchMessages Dso02StateMessages()
        {
            return new SwitchMessages
            {
                OnMessage = { Message = "Включен", BackgroundColor = Colors.Teal.ToString(), ForegroundColor = Colors.White.ToString() },
                OffMessage = { Message = "Отключен", BackgroundColor = Colors.Teal.ToString(), ForegroundColor = Colors.White.ToString() }
            };
        }

        /// <summary>
        /// Создает новый объект <see cref="SwitchMessages"/> со значениями по умолчанию для команды ДСО.
        /// </summary>
        public static SwitchMessages DsoCommandMessages()
        {
            return new SwitchMessages
            {
                OnMessage = { Message = "Установить", BackgroundColor = Colors.Teal.ToString(), ForegroundColor = Colors.White.ToString() },
                OffMessage = { Message = "Снять", BackgroundColor = Colors.Teal.ToString(), ForegroundColor = Colors.White.ToString() }
            };
        }

        /// <summary>
        /// Создает новый объект <see cref="SwitchMessages"/> со значениями по умолчанию для режим в работе.
        /// </summary>
        public static SwitchMessages SafeModeMessages()
        {
            return new SwitchMessages
            {
                OnMessage = { Message = "В работе", BackgroundColor = Colors.Teal.ToString(), ForegroundColor = Colors.White.ToString() },
                OffMessage = { Message = "Откл. из техпроц.", BackgroundColor = Colors.Teal.ToString(), ForegroundColor = Colors.White.ToString() }
            };
        }

        /// <summary>
        /// Создает новый объект <see cref="SwitchMessages"/> со значениями по умолчанию для режима ДСО.
        /// </summary>
        public static SwitchMessages DsoModeMessages()
        {
            return new SwitchMessages
            {
                OnMessage = { Message = "В работе", BackgroundColor = Colors.Teal.ToString(), ForegroundColor = Colors.White.ToString() },
                OffMessage = { Message = "Отключен", BackgroundColor = Colors.Teal.ToString(), ForegroundColor = Colors.White.ToString() }
            };
        }

        /// <summary>
        /// Создает новый объект <see cref="SwitchMessages"/> со значениями по умолчанию для доступа деблокировки.
        /// </summary>
        public static SwitchMessages DeblockAccessMessages()
        {
            return new SwitchMessages
            {
                OnMessage = { Message = "Возможна", BackgroundColor = Colors.Teal.ToString(), ForegroundColor = Colors.White.ToString() },
                OffMessage = { Message = "Не возможна", BackgroundColor = Colors.Teal.ToString(), ForegroundColor = Colors.White.ToString() }
            };
        }

        /// <summary>
        /// Создает новый объект <see cref="SwitchMessages"/> со значениями по умолчанию для команд управления выключателей.
        /// </summary>
        public static SwitchMessages TurnOnOffCommandMessages()
        {
            return new SwitchMessages
            {
                OnMessage = { Message = "Включить", BackgroundColor = Colors.Teal.ToString(), ForegroundColor = Colors.White.ToString() },
                OffMessage = { Message = "Отключить", BackgroundColor = Colors.Teal.ToString(), ForegroundColor = Colors.White.ToString() }
            };
        }
    }
}
