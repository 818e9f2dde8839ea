using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Timers;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml.Serialization;
using Trainer.Acks.Base;
using Trainer.Acks.Base.ViewModels;
using Trainer.Alarm.Storage;
using Trainer.Alarm.Storage.AmbientContext;
using Trainer.CustomEventArgs;
using Trainer.Faceplates.Base;
using Trainer.Faceplates.Base.ViewModel;
using Trainer.Helpers;
using Trainer.Model.Interface;
using Trainer.Model.ViewModel;

namespace Trainer.Model.Item.Interfaces
{
    public interface IFormItemViewModel : IBaseViewModel
    {
        //--------------------------
        // Свойства

        // Захвачен ли (при редактировании)
        bool Catched { get; set; }

        // Позиция X
        double X { get; set; }

        // Позиция Y
        double Y { get; set; }

        // Ширина
        double ItemWidth { get; set; }

        // Высота
        double ItemHeight { get; set; }

        // Цвет элемента
        Color ItemColor { get; set; }

        // Альтернативный цвет элемента
        Color ItemColor1 { get; set; }

        // Альтернативный цвет элемента
        Color ItemColor2 { get; set; }

        // ЗИндекс
        int ZIndex { get; set; }

        // Окно управления
        BaseControlProcess ControlProcess { get; set; }

        // Вм окна управления
        BaseControlProcessViewModel ControlProcessViewModel { get; }

        // Окно квитирования
        AckBase AckOperator { get; set; }

        // Вм окна квитирования
        AckBaseViewModel AckOperatorViewModel { get; }

        // Тип команды параметра
        CustomCommand CustomCommandType { get; set; }

        // Показать окно управления
        bool IsShowControlWindowCommand { get; }

        // Показать окно квитирования
        bool IsSelectedShowAckWindow { get; }

        // Использовать полные пути к файлам
        bool UsingFullPaths { get; set; }

        // Масштаб
        double FormZoom { get; set; }

        // Видимость
        bool IsVisible { get; set; }

        // Сигнализация значения
        bool AttentionValue { get; set; }

        // Свойство доступности обводки для тревоги
        bool BorderAttentionPropertyAvailable { get; }

        // Возможность создания тревоги
        bool CanAlarm { get; }

        // Полное имя элемента
        string ItemFullName { get; }

        BaseViewModel Parent { get; set; }

        // Параметр управляет внешний клиент через сервис или нет
        bool IsControlled { get; set; }

        // Имеет тревоги
        bool HasAlarm { get; }

        // Самая важная неквитированная тревога
        AlarmItem MostImportantActiveAlarm { get; }

        // Отредактированный элемент-источник в форме с аварийными уставками
        IFormItemViewModel EditedFormItemForSetpointsForm { get; set; }

        // Количество этого элемента в форме достаточно для того, чтобы он был источником в форме с аварийными уставками
        bool IsSetpointsFormItem { get; }

        // Состояние аналоговых границ в общей тревоге
        GroupIndicatorState GroupState { get; set; }

        // Элемент выбран для отображения на форме
        bool SelectedView { get; set; }

        // Наименование исходного файла формы
        string FileName { get; }

        ICommand RenameCommand { get; set; }

        ICommand RemoveCommand { get; set; }

        //--------------------------
        // События

        // Эвент окна квитирования
        event EventHandler AckTheFormEvent;

        // Эвент вычисленных данных тревоги
        event EventHandler EvaluatedAlarmSignsEvent;

        event EventHandler ParentChanged;

        //--------------------------
        // Методы

        // Инициализация тревог
        void InitAlarms();

        // Создать новый элемент из вм меню элементов
        ModelFormItem NewItem(string formFileName, string itemName);

        // Переименование
        void Rename(string itemName);

        // Сконвертировать пути к изображениям
        void ConvertImagePaths(bool absolutePaths);

        // Квитировать все
        void AcknowledgeAll();

        // Оценить значение показателя тревоги
        void EvaluateAttentionValue();

        // Записать аварийные уставки на сервер
        void WriteSetpointsToServer();

        // Сбросить состояние групповых индикаторов 
        void ResetState();

        // Получить путь расположения файла форм относительно файла проекта
        string GetPathInsideProject();

        // Кастомные команды
        void ExecuteCustomCommand(object parameter);

        // Обработка нажатия левой кнопки мыши по элементу формы
        void CommandHandler();

        // Обработка мигания для всех элементов
        void EachPulseAction(ElapsedEventArgs e);

        // Событие оповещения об изменении состояния свойства
        void OnPropertyChanged([CallerMemberName] string propertyName = "");

        //расширенные свойства
        List<MemberInfo> GetMembers();
        object GetMemberValue(MemberInfo memberInfo);
        void SetMemberValue(MemberInfo memberInfo, object value);
        void ShowFaceplate();
        void ShowAck();
    }
    public interface IFormProgressItemViewModel : IFormItemViewModel, IBaseViewModel
    {
        double Value { get; set; }
    }
}
