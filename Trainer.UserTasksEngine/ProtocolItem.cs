/*
 * Wraps one message received during a task and exposes its fields for display. ItemFullName is
 * filled in only by code in this assembly when the item is recorded.
 */
using System;
using Trainer.CommonMessage;

namespace Trainer.UserTasksEngine
{
    /// <summary>
    /// Одна запись протокола задания: сообщение, пришедшее во время задания.
    /// </summary>
    public class ProtocolItem
    {
        public ProtocolItem(CommonMessageItem message)
        {
            Message = message;
        }

        public CommonMessageItem Message { get; }

        public string ItemFullName { get; internal set; }

        /// <summary>
        /// LocalTime is read as a tick count.
        /// </summary>
        public DateTime Time => new DateTime(Message.LocalTime);

        public int TaskTimeSeconds => Message.TaskTimeSeconds;

        public string Name => Message.Name;

        public string Description => Message.Description;

        public string Text => Message.Message;

        public string ActionValue => Message.ActionValue;
    }
}
