/*
 * Resolves JSON type names to types from a shared list of known types, filled by scanning for
 * subclasses of registered base types. SettingKnownTypes records a base type and scans for its
 * subclasses at once. The AssemblyLoad handler rescans each newly loaded assembly for every
 * recorded base type. Two locks guard the settings and the type list separately.
 */
using ZENBERA.Shared.ReflectionHelpers;
using Newtonsoft.Json.Serialization;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZENBERA.Shared.KnownTypesBinder
{
    public class JsonKnownTypesBinder : ISerializationBinder
    {
        private object _lockerKnownTypes = new object();
        private object _lockerSettingKnownTypes = new object();
        private List<SettingKnownType> _settingKnownTypes = new List<SettingKnownType>();
        private IList<Type> _knownTypes = new List<Type>();

        public JsonKnownTypesBinder()
        {
            // Assemblies loaded after construction are scanned in CurrentDomain_AssemblyLoad
            // against every registered base type.
            AppDomain.CurrentDomain.AssemblyLoad += CurrentDomain_AssemblyLoad;
        }

        public Type BindToType(string assemblyName, string typeName)
        {
            lock (this._lockerKnownTypes)
            {
                // Matches on the short Name only and ignores assemblyName; returns null when no
                // known type has that name and throws if two known types share it.
                return this._knownTypes.SingleOrDefault(t => t.Name == typeName);
            }
        }

        public void BindToName(Type serializedType, out string assemblyName, out string typeName)
        {
            // Only the short name is written, so BindToType must find the type by Name alone.
            assemblyName = null;
            typeName = serializedType.Name;
        }

        /// <summary>
        /// Aggiunge un tipo a _settingKnownTypes e cerca i tipi derivati da quel tipo aggiungendoli a KnownTypes.
        /// </summary>
        /// <param name="metadataDa">
        /// Passare metadataDa se si vuole cercare anche nei modelli.
        /// </param>
        public void SettingKnownTypes(Type baseType, string metadataDa)
        {
            lock (this._lockerSettingKnownTypes)
            {
                // A base type registered again is ignored, even with a different metadataDa.
                if (!this._settingKnownTypes.Any(e => e.BaseType == baseType))
                {
                    SettingKnownType item = new SettingKnownType
                    {
                        BaseType = baseType,
                        MetadataDa = metadataDa
                    };
                    this._settingKnownTypes.Add(item);

                    // AddTypes takes the type-list lock while the settings lock is held; the
                    // AssemblyLoad handler nests the two locks in the same order.
                    List<Type> typesFound = ModelTypesHelper.GetAllDomainSubclassOf(item.BaseType, item.MetadataDa);
                    this.AddTypes(typesFound);
                }
            }
        }

        public IList<Type> GetKnownTypes()
        {
            lock (this._lockerKnownTypes)
            {
                // Returns the same list instance, so later additions show up in it.
                return this._knownTypes;
            }
        }
        public void AddType(Type type)
        {
            lock (this._lockerKnownTypes)
            {
                if (!this._knownTypes.Contains(type))
                {
                    this._knownTypes.Add(type);
                }
            }
        }

        public void AddTypes(List<Type> types)
        {
            foreach (Type item in types)
            {
                // The lock is taken per item, so other threads may add types between items.
                lock (this._lockerKnownTypes)
                {
                    if (!this._knownTypes.Contains(item))
                    {
                        this._knownTypes.Add(item);
                    }
                }
            }
        }

        public void Clear()
        {
            lock (this._lockerKnownTypes)
            {
                // Settings are kept, so only assemblies loaded later are scanned again; types from
                // already loaded assemblies do not come back.
                this._knownTypes.Clear();
            }
        }

        void CurrentDomain_AssemblyLoad(object sender, AssemblyLoadEventArgs args)
        {
            lock (this._lockerSettingKnownTypes)
            {
                foreach (SettingKnownType item in this._settingKnownTypes)
                {
                    List<Type> typesFound = ModelTypesHelper.GetDomainSubclassOf(item.BaseType, args.LoadedAssembly, item.MetadataDa);
                    this.AddTypes(typesFound);
                }
            }
        }
    }

    public class SettingKnownType
    {
        public Type BaseType { get; set; }
        public string MetadataDa { get; set; }
    }
}
