using System;

namespace Trainer.Model
{
    /// <summary> Стадии открытия проекта </summary>
    [Flags]
    public enum OpenStages
    {
        /// <summary> Не определено </summary>
        None = 0,

        /// <summary> Формы </summary>
        Forms = 1 << 0,

        /// <summary> Эелементы на формах </summary>
        Items = 1 << 1,

        /// <summary> Все стадии </summary>
        All = Forms | Items,
        /// <summary> Привязки </summary>
        OpenBinding = 1 << 2,
        /// <summary> Проект целиком </summary>
        Project = OpenBinding | All,
    }
}
