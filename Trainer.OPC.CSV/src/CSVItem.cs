using DataAccess.CommonBinding;
using Shared.Reflection.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Trainer.Model.Form;
using Trainer.Model.Item;
using Trainer.CustomAttributes;

namespace Trainer.OPC.CSV
{
    internal sealed class CSVItem
    {
        public string Form { get; private set; }
        public string Item { get; private set; }
        public string NameBinding { get; private set; }
        public string Binding { get; private set; }
        public static string Header => "Наименование формы;" +
                                       "Наименование элемента формы;" +
                                       "Наименование привязки;" +
                                       "Путь к переменной в сервере";

        /// <summary>
        /// Конструктор класса
        /// </summary>
        /// <param name="form">Форма</param>
        /// <param name="item">Элемент формы</param>
        /// <param name="nameBinding">Наименование привязки</param>
        /// <param name="binding">Привязка</param>
        private CSVItem(ModelForm form, ModelFormItem item, string nameBinding, string binding)
        {
            Form = form.Name;
            Item = item.Name;
            NameBinding = nameBinding;
            Binding = binding;
        }

        /// <summary>
        /// Конструктор класса
        /// </summary>
        /// <param name="form">Наименование формы</param>
        /// <param name="item">Наименование элемента формы</param>
        /// <param name="nameBinding">Наименование привязки</param>
        /// <param name="binding">Путь к переменной в сервере</param>
        private CSVItem(string form, string item, string nameBinding, string binding)
        {
            Form = form;
            Item = item;
            NameBinding = nameBinding;
            Binding = binding;
        }

        /// <summary>
        /// Метод возвращает список объектов класса CSVItem для элемента формы
        /// </summary>
        /// <param name="form">Форма</param>
        /// <param name="item">Элемент формы</param>
        /// <returns>Список объектов класса CSVItem, описывающих привязки элемента формы к переменным</returns>
        internal static List<CSVItem> GetCSVItems(ModelForm form, ModelFormItem item)
        {
            List<CSVItem> items = new List<CSVItem>();

            if (form == null || item == null)
            {
                return items;
            }

            var properties = item.GetProperties<TagAttribute>();
            foreach (PropertyInfo pi in properties)
            {
                string binding = pi.GetValue<string>(item);
                items.Add(new CSVItem(form, item, pi.Name, binding));
            }

            if (item.ControlProcess != null)
            {
                var faceplateProperties = item.ControlProcess.GetProperties<TagAttribute>();
                foreach (PropertyInfo pi in faceplateProperties)
                {
                    string binding = pi.GetValue<string>(item.ControlProcess);
                    items.Add(new CSVItem(form, item, pi.Name, binding));
                }
            }

            return items;
        }

        /// <summary>
        /// Метод создает список объектов класса CSVItem
        /// </summary>
        /// <param name="csvRows">Список строк, описывающих привязки элемента формы</param>
        /// <returns>Список объектов класса CSVItem, описывающих привязки элемента формы к переменным</returns>
        internal static List<CSVItem> GetCSVItems(List<string> csvRows)
        {
            List<CSVItem> items = new List<CSVItem>();

            if (csvRows == null || csvRows.Count == 0)
            {
                return items;
            }

            foreach (string csvRow in csvRows.Skip(1))
            {
                string[] fields = csvRow.Split(';');
                if (fields.Length == 4)
                {
                    items.Add(new CSVItem(fields[0], fields[1], fields[2], fields[3]));
                }
            }

            return items;
        }

        /// <summary>
        /// Метод устанавливает привязки для элемента формы
        /// </summary>
        /// <param name="item">Элемент формы</param>
        /// <param name="csvItems">Список объектов класса CSVItem для элемента формы</param>
        internal static void SetBindings(ModelFormItem item, List<CSVItem> csvItems)
        {
            if (item == null || csvItems == null || csvItems.Count == 0)
            {
                return;
            }

            foreach (PropertyInfo itemBinding in item.GetProperties<TagAttribute>())
            {
                var csvItem = csvItems.FirstOrDefault(i => i.NameBinding == itemBinding.Name);
                if (csvItem != null)
                {
                    itemBinding.SetValue<string>(item, csvItem.Binding);
                }
            }


            if (item.ControlProcess != null)
            {
                foreach (PropertyInfo faceplateBinding in item.ControlProcess.GetProperties<TagAttribute>())
                {
                    var csvItem = csvItems.FirstOrDefault(i => i.NameBinding == faceplateBinding.Name);
                    if (csvItem != null)
                    {
                        faceplateBinding.SetValue<string>(item.ControlProcess, csvItem.Binding);
                    }
                }
            }

        }

        /// <summary>
        /// Метод возвращает строку со значениями свойств объекта
        /// </summary>
        /// <returns>Строка</returns>
        public override string ToString()
        {
            return $"{Form};" +
                $"{Item};" +
                $"{NameBinding};" +
                $"{Binding}";
        }
    }
}
