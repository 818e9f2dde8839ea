using System;

namespace Trainer.Alarm.Storage {
    /// <summary>
    /// Класс, содержащий информацию об имени группы и источнике события, при котором состояние группы не было определено
    /// </summary>
    public class UndefinedStateItemEventArgs : EventArgs {
        /// <summary>
        /// Полное имя группы, для которой состояние было не определено
        /// </summary>
        public String ItemFullName { get; 
            private set; }

        /// <summary>
        /// Источник события
        /// </summary>
        public String Source { get; 
            private set; }

        /// <summary>
        /// Состояние группы
        /// </summary>
        public GroupIndicatorState GroupState { get; private set; }

        /// <summary>
        /// Создает экземпляр класса <see cref="UndefinedStateItemEventArgs"/>
        /// </summary>
        /// <param name="itemFullName">Полное имя группы</param>
        /// <param name="source">Источник события</param>
        /// <param name="groupState">Состояния группы</param>
        public UndefinedStateItemEventArgs(String itemFullName, String source, GroupIndicatorState groupState) {
            ItemFullName = itemFullName;
            Source = source;
            GroupState = groupState;
        }
    }
}
