/*
 * Gathers the bindings of every item on every form in the project into rows when constructed, then
 * writes those rows under a header line to a .csv file. Because rows are gathered only in the
 * constructor, later changes to the project do not reach Save.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Trainer.Model.Project;

namespace Trainer.OPC.CSV
{
    public sealed class Export
    {
        private ModelProject _project;

        public static string WindowsDialogsFilter => "Экспорт OPC привязок (*.csv)|*.csv";
        private List<CSVItem> _items = new List<CSVItem>();

        /// <summary>
        /// Конструктор класса
        /// </summary>
        /// <param name="project">Объект класса ModelProject</param>
        /// <exception cref="ArgumentNullException">Не задан аргумент конструктора</exception>
        public Export(ModelProject project)
        {
            _project = project ?? throw new ArgumentNullException($"{nameof(Export)} argument {nameof(project)} is null.");

            foreach (var form in _project.Forms)
            {
                foreach (var item in form.Items)
                {
                    // Each item adds one row for each TagAttribute property on the item and on its
                    // ControlProcess, if it has one.
                    _items.AddRange(CSVItem.GetCSVItems(form, item));
                }
            }
        }

        /// <summary>
        /// Метод записывает информацию в файл с расширением .csv
        /// </summary>
        /// <param name="filePath">Путь к файлу</param>
        public void Save(string filePath)
        {
            // The extension check is case-sensitive, so a path ending in ".CSV" is skipped without
            // writing anything.
            if (string.IsNullOrEmpty(filePath) || Path.GetExtension(filePath) != ".csv")
            {
                return;
            }

            // Passing false overwrites any existing file.
            using (StreamWriter sw = new StreamWriter(filePath, false, Encoding.Default))
            {
                sw.WriteLine(CSVItem.Header);
                foreach (var item in _items)
                {
                    // Writes the row produced by CSVItem.ToString, which joins the four fields
                    // with semicolons in Header order.
                    sw.WriteLine(item);
                }
            }
        }
    }
}
