/*
 * Keeps a named group of form items as an XML .group file in its own directory, with each item's
 * .item file beside it. Open reads the group, then loads every .item file in that directory
 * through ModelFormItem.Open and skips those that come back null. GetViewModel should follow
 * loading, since it hands the project and events bus to each item before building the
 * GroupViewModel. Save writes the group file when it has a path, then each item, and stops at the
 * first cancel. Remove deletes the items, the group file and the directory if it is left empty.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Xml.Serialization;
using DataAccess.CommonBinding;
using Shared.CustomProgress.ViewModel;
using Shared.Other;
using Trainer.Helpers;
using Trainer.Model.GroupItems.ViewModel;
using Trainer.Model.Item;
using Trainer.Model.ViewModel;

namespace Trainer.Model.GroupItems
{
    /// <summary>
    /// Модель группы элементов формы: файл &lt;Форма&gt;/&lt;Группа&gt;/&lt;Группа&gt;.group, элементы рядом с ним.
    /// </summary>
    [Serializable]
    public class ModelGroup
    {
        public string Name { get; set; }

        [XmlIgnore]
        public string FileName { get; set; }

        [XmlIgnore]
        public List<ModelFormItem> Items { get; set; } = new List<ModelFormItem>();

        [XmlIgnore]
        public GroupViewModel ViewModel { get; private set; }

        /// <summary> Новая группа в директории формы. </summary>
        public static ModelGroup New(string formPath, string groupFileName)
        {
            // Example: formPath F and groupFileName Pumps.group give Name Pumps and FileName
            // F\Pumps\Pumps.group, so each group gets a subdirectory named after it.
            var name = Path.GetFileNameWithoutExtension(groupFileName);
            return new ModelGroup { Name = name, FileName = Path.Combine(formPath, name, name + ".group") };
        }

        /// <summary> Загрузить группу с её элементами. </summary>
        public static ModelGroup Open(string filename, ProgressViewModel progressViewModel)
        {
            // A null or empty path, or a file that does not deserialize to a ModelGroup, makes
            // this method return null.
            if (string.IsNullOrEmpty(filename) || SerializeHelperXML.Deserialize(typeof(ModelGroup), filename) is not ModelGroup group)
            {
                return null;
            }

            // FileName is XmlIgnore, so it is restored from the path that was read.
            group.FileName = filename;
            progressViewModel.IncrementProgress();
            // Items are not kept in the group file; they come from the .item files in the group's
            // directory, in enumeration order.
            foreach (var file in Directory.EnumerateFiles(Path.GetDirectoryName(filename)!).Where(e => Path.GetExtension(e) == ".item"))
            {
                var item = ModelFormItem.Open(file, progressViewModel);
                if (item != null)
                {
                    group.Items.Add(item);
                }
            }

            return group;
        }

        public GroupViewModel GetViewModel(BaseViewModel project, WeakEventsBus eventsBus)
        {
            foreach (var item in Items)
            {
                item.EventsBus = eventsBus;
                item.Project = project;
            }

            return ViewModel = new GroupViewModel(this, project, eventsBus);
        }

        public void Save(out bool canceled)
        {
            canceled = false;
            if (!string.IsNullOrEmpty(FileName))
            {
                try
                {
                    SerializeHelperXML.Serialize(this, typeof(ModelGroup), FileName);
                }
                catch (Exception ex)
                {
                    // On a write error the user chooses: OK goes on to the items, Cancel stops the
                    // whole save and reports it through canceled.
                    if (MessageBox.Show(ex.Message + Environment.NewLine + "Продолжить?", "Запись " + FileName,
                            MessageBoxButton.OKCancel, MessageBoxImage.Warning) == MessageBoxResult.Cancel)
                    {
                        canceled = true;
                        return;
                    }
                }
            }

            foreach (var item in Items)
            {
                // Each item overwrites canceled, so after the loop it holds the last item's
                // answer.
                item.Save(out canceled);
                if (canceled)
                {
                    return;
                }
            }
        }

        public ModelGroup Copy()
        {
            // The copy keeps the same FileName and so points at the original's files until
            // GroupViewModel.Save gives it a new place.
            var copy = new ModelGroup { Name = Name, FileName = FileName };
            copy.Items.AddRange(Items.Select(e => e.Copy()));
            return copy;
        }

        public void Remove()
        {
            // Items are deleted first, so the directory can be found empty below and removed.
            foreach (var item in Items)
            {
                item.Remove();
            }

            try
            {
                if (File.Exists(FileName))
                {
                    File.Delete(FileName);
                }

                var directory = Path.GetDirectoryName(FileName);
                if (Directory.Exists(directory) && !Directory.EnumerateFileSystemEntries(directory).Any())
                {
                    Directory.Delete(directory);
                }
            }
            catch (Exception)
            { }
        }

        public IEnumerable<TagBinding> GetAllBindings() => Items.SelectMany(e => e.GetAllBindings());

        /// <summary> Актуализировать пути до файлов элементов группы. </summary>
        public void ActualizesFileNameItems()
        {
            // Each item path becomes the group directory plus the item Name and .item, e.g.
            // F\Pumps\P1.item; call after FileName changes.
            var directory = Path.GetDirectoryName(FileName)!;
            foreach (var item in Items)
            {
                item.FileName = Path.Combine(directory, item.Name + ".item");
            }
        }
    }
}
