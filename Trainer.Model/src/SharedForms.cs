using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

using Trainer.Model.ViewModel;

namespace Trainer.Model
{
    /// <summary>
    /// Класс реализует общие списки форм. 
    /// </summary>
    public static class SharedForms
    {
        // Хранят формы
        private static readonly Dictionary<string, BaseViewModel> _formsDictionary;
        private static readonly ObservableCollection<string> _projectFormsNames;

        /// <summary>
        /// Уведомляет правый элемент <see cref="Control"/> об изменении. Используется для справки по форме
        /// </summary>
        public static INotifyCollectionChanged ProjectFormsNames => _projectFormsNames;

        // Для справки по форме
        /// <summary>
        /// Словарь форм приложения. Ключом является имя формы, а значением — форма.
        /// </summary>
        public static IReadOnlyDictionary<string, BaseViewModel> FormsDictionary => _formsDictionary;

        /// <summary>
        /// Инициализирует статические поля класса <see cref="SharedForms"/>.
        /// </summary>
        static SharedForms()
        {
            _projectFormsNames = new();
            _formsDictionary = new Dictionary<string, BaseViewModel>();
        }

        /// <summary>
        /// Добавляет или обновляет форму в списке форм.
        /// </summary>
        /// <param name="form">Форма, которую необходимо добавить или обновить</param>
        public static void AddOrUpdate(BaseViewModel form)
        {
            // Для справки по форме
            if (!_projectFormsNames.Contains(form.Name))
            {
                _projectFormsNames.Add(form.Name);
            }

            if (!_formsDictionary.ContainsKey(form.Name))
            {
                _formsDictionary.Add(form.Name, form);
            }
            else
            {
                _formsDictionary[form.Name] = form;
            }
        }

        /// <summary>
        /// Удаляет форму из списка форм.
        /// </summary>
        /// <param name="formName">Название формы.</param>
        public static void Remove(string formName)
        {
            // Для справки по форме
            _projectFormsNames.Remove(formName);
            _formsDictionary.Remove(formName);
        }

        /// <summary>
        /// Очищает все формы 
        /// </summary>
        public static void Clear()
        {
            _projectFormsNames.Clear();
            _formsDictionary.Clear();
        }
    }
}
