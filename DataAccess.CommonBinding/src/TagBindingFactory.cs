/*
 * Keeps one shared TagBinding per source string in a static dictionary, and loads and saves the
 * bindings as XML in a Bindings folder under the project directory. Callers register or look up
 * bindings through Add, Get and GetOrAdd. OpenBindings fills the dictionary from grouped .bindings
 * files and falls back to legacy per-binding .binding files. SaveBindingContainers writes the
 * groups back and then removes the legacy files, and Reset empties the dictionary and forgets the
 * folder path so it is rebuilt on next use.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Shared.Other;
using Trainer.Settings.Common;

namespace DataAccess.CommonBinding
{
    public static class TagBindingFactory
    {
        /// <summary>
        /// Keyed by Source with ordinal string comparison. The first binding added for a source is
        /// kept, and later ones for the same source are ignored.
        /// </summary>
        private static Dictionary<string, TagBinding> _storage = new Dictionary<string, TagBinding>();

        private static string _bindingsDirectory = string.Empty;
        public static string BindingsDirectory
        {
            get
            {
                // The path is computed lazily and cached, and the folder is created on first
                // access, so any load or save below may create it. Reset sets the field to null,
                // which this check treats like empty.
                if(string.IsNullOrEmpty(_bindingsDirectory))
                {
                    _bindingsDirectory = Path.Combine(CommonSettings.ProjectDirectory, "Bindings");

                    if (!Directory.Exists(_bindingsDirectory))
                    {
                        Directory.CreateDirectory(_bindingsDirectory);
                    }
                }
                return _bindingsDirectory;
            }
        }

        public static void Add(string source)
        {
            if (!string.IsNullOrEmpty(source) &&
                !_storage.ContainsKey(source))
            {
                var item = new TagBinding()
                {
                    Source = source
                };
                _storage.Add(source, item);
            }
        }

        /// <summary>
        /// Never creates a binding: unknown, null or empty sources give null.
        /// </summary>
        public static TagBinding Get(string source)
        {
            if (!string.IsNullOrEmpty(source) &&
                _storage.ContainsKey(source))
            {
                return _storage[source];
            }
            return null;
        }

        public static TagBinding GetOrAdd(string source)
        {
            if (!string.IsNullOrEmpty(source))
            {
                Add(source);
                return _storage[source];
            }
            return null;
        }

        public static void OpenBindings()
        {
            LoadBindingContainers();

            // Legacy .binding files are read only when no container loaded anything and nothing
            // was registered earlier, for example by GetOrAdd. Otherwise they are ignored.
            if (_storage.Count == 0)
            {
                LoadBindingFiles();
            }
        }

        private static void LoadBindingContainers()
        {
            // Path.GetExtension returns only the last extension and the comparison is
            // case-sensitive, so "x.bindings" matches here and not the ".binding" filter of the
            // legacy methods.
            foreach (string file in Directory.EnumerateFiles(BindingsDirectory).Where((file) => Path.GetExtension(file) == ".bindings"))
            {
                var list = SerializeHelperXML.Deserialize(typeof(List<TagBinding>), file) as List<TagBinding>;
                if (list != null)
                {
                    foreach(TagBinding binding in list)
                    {
                        Add(binding);
                    }
                }
            }
        }

        [Obsolete("This is old method for loadings separetely files with binding")]
        private static void LoadBindingFiles()
        {
            foreach (string file in Directory.EnumerateFiles(BindingsDirectory).Where((file) => Path.GetExtension(file) == ".binding"))
            {
                var tagBinding = SerializeHelperXML.Deserialize(typeof(TagBinding), file) as TagBinding;
                if (tagBinding != null)
                {
                    // Remembered so that SaveBindingFiles rewrites the same file instead of one
                    // named after Source.
                    tagBinding.FileName = file;
                    Add(tagBinding);
                }
            }
        }

        private static void DeleteOldFormatBindingFiles()
        {
            foreach (string file in Directory.EnumerateFiles(BindingsDirectory).Where((file) => Path.GetExtension(file) == ".binding"))
            {
                File.Delete(file);
            }
        }

        private static void Add(TagBinding tagBinding)
        {
            if (!_storage.ContainsKey(tagBinding.Source))
            {
                _storage.Add(tagBinding.Source, tagBinding);
            }
        }

        /// <summary>
        /// Groups all bindings put them to the same entities and saves grouped to separated files
        /// </summary>
        public static void SaveBindingContainers()
        {
            // Keys come from ToBindingLookupKey, so "A0100.Att1.Val1" and "A0100.Att1.Val2" share
            // A0100.Att1.bindings, while "A0100.Att1" alone goes to A0100.bindings.
            var groups = _storage.Values.ToLookup(ToBindingLookupKey);
            bool allSaved = true;
            foreach(IGrouping<string, TagBinding> group in groups)
            {
                string file = Path.Combine(BindingsDirectory, group.Key + ".bindings");
                try
                {
                    SerializeHelperXML.Serialize(group.ToList(), typeof(List<TagBinding>), file);
                }
                catch
                {
                    allSaved = false;
                }
            }

            // Legacy files are deleted only if every group file was written. With an empty
            // dictionary there are no groups, so the legacy files are deleted as well.
            if (allSaved)
            {
                DeleteOldFormatBindingFiles();
            }
        }

        /// <summary>
        /// Saves each binding to the separated file
        /// </summary>
        [Obsolete("This is old method for writing separetely files with binding")]
        public static void SaveBindingFiles()
        {
            foreach (TagBinding tagBinding in _storage.Values)
            {
                if (string.IsNullOrEmpty(tagBinding.FileName))
                {
                    // Unnamed bindings get "<Source>.binding" in BindingsDirectory, and Save drops
                    // any write error.
                    tagBinding.FileName = Path.Combine(BindingsDirectory, tagBinding.Source + ".binding");
                }
                tagBinding.Save();
            }
        }

        public static void Reset()
        {
            _storage.Clear();
            _bindingsDirectory = null;
        }

        /// <summary>
        /// Used when dividing bindings into the groups.
        /// Gives a binding first keys (in case of source="A0100.Att1.Val1.PropReadCfg.Limits.LoEnabled" will give the "A0100.Att1")
        /// If there are exactly two keys in binding, then the first key is returned; with a single key the whole binding is returned
        /// </summary>
        private static String ToBindingLookupKey(TagBinding binding)
        {
            string[] tokens = binding.Source.Split('.');
            if (tokens.Length == 2)
            {
                return tokens[0];
            }
            return string.Join(".", binding.Source.Split('.').Take(2));
        }
    }
}
