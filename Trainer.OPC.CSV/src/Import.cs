using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Trainer.Model.Project;

namespace Trainer.OPC.CSV
{
    public sealed class Import
    {
        private ModelProject _project;

        public static string WindowsDialogsFilter => "Импорт OPC привязок (*.csv)|*.csv";

        private List<CSVItem> _items = new List<CSVItem>();

        /// <summary>
        /// Конструктор класса
        /// </summary>
        /// <param name="project">Объект класса ModelProject</param>
        /// <exception cref="ArgumentNullException">Не задан аргумент конструктора</exception>
        public Import(ModelProject project)
        {
            _project = project ?? throw new ArgumentNullException($"{nameof(Import)} argument {nameof(project)} is null.");
        }

        /// <summary>
        /// Метод считывает информацию из файла с расширением .csv
        /// </summary>
        /// <param name="filePath">Путь к файлу</param>
        public void Parse(string filePath)
        {
            var csvRows = File.ReadAllLines(filePath, Encoding.Default).ToList();
            _items.AddRange(CSVItem.GetCSVItems(csvRows));
        }

        /// <summary>
        /// Метод наполняет привязки в элементах форм проекта
        /// </summary>
        public void SetBindings()
        {
            foreach (var form in _project.Forms)
            {
                foreach (var item in form.Items)
                {
                    var csvItemsInForm = _items.Where(i => i.Form == form.Name && i.Item == item.Name).ToList();
                    CSVItem.SetBindings(item, csvItemsInForm);
                }
            }
        }
    }
}
