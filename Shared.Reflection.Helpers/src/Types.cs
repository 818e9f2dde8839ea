/*
 * Finds abstract or concrete subclasses of a base type by scanning only the assembly that declares
 * that base type. It narrows any List<Type>, such as a GetAllSubclassOf result, by a property
 * value read from a fresh instance or by an attribute. It also builds instances through reflected
 * constructors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Shared.Reflection.Helpers
{
    public class Types
    {
        /// <summary>
        /// Returns abstract types only. IsSubclassOf is false for baseType itself, so baseType is
        /// never included, and types in other assemblies are not seen.
        /// </summary>
        public static List<Type> GetAllAbstractSubclassOf(Type baseType)
        {
            List<Type> subclasses = new List<Type>();
            //Get all types in the assembly
            var types = baseType.Module.Assembly.GetTypes();
            if (types != null) //If we got any
            {
                //Loop throug each type
                foreach (var type in types)
                    if (type.IsSubclassOf(baseType) && type.IsAbstract) //if our type is subclass of our baseType
                    {
                        subclasses.Add(type);
                    }
            }
            return subclasses;
        }
        public static List<Type> GetAllSubclassOf(Type baseType)
        {
            List<Type> subclasses = new List<Type>();
            //Get all types in the assembly
            var types = baseType.Module.Assembly.GetTypes();
            if (types != null) //If we got any
            {
                //Loop throug each type
                foreach (var type in types)
                    if (type.IsSubclassOf(baseType) && !type.IsAbstract) //if our type is subclass of our baseType
                    {
                        subclasses.Add(type);
                    }
            }
            return subclasses;
        }
        /// <summary>
        /// Runs the same search as the one-argument overload but leaves out the one type that
        /// matches through IsEquivalentTo.
        /// </summary>
        public static List<Type> GetAllSubclassOf(Type baseType, Type excludingType)
        {
            List<Type> subclasses = new List<Type>();
            //Get all types in the assembly
            var types = baseType.Module.Assembly.GetTypes();
            if (types != null) //If we got any
            {
                //Loop throug each type
                foreach (var type in types)
                    if (type.IsSubclassOf(baseType) && !type.IsAbstract && !type.IsEquivalentTo(excludingType)) //if our type is subclass of our baseType
                    {
                        subclasses.Add(type);
                    }
            }
            return subclasses;
        }
        public static List<Type> GetAllSubclassOf(Type baseType, Type[] excludingTypes)
        {
            List<Type> subclasses = new List<Type>();
            //Get all types in the assembly
            var types = baseType.Module.Assembly.GetTypes();
            if (types != null) //If we got any
            {
                //Loop throug each type
                foreach (var type in types)
                {
                    // The flag is an OR over all excluded types: once one of them matches it stays
                    // true, and an empty array excludes nothing.
                    bool excludeType = false; foreach (Type excludingType in excludingTypes) excludeType = excludeType || type.IsEquivalentTo(excludingType);
                    if (type.IsSubclassOf(baseType) && !type.IsAbstract && !excludeType) //if our type is subclass of our baseType
                    {
                        subclasses.Add(type);
                    }
                }
            }

            return subclasses;
        }
        public static List<Type> FilteringTypesByProperty<T>(List<Type> types, string propertyName, T[] excludingPropertyValues)
        {
            List<Type> results = new List<Type>();

            foreach (Type type in types)
            {
                // Types without a public instance property of that name are dropped.
                PropertyInfo propertyInfo = type.GetProperty(propertyName, BindingFlags.FlattenHierarchy | BindingFlags.Public | BindingFlags.Instance);
                if (propertyInfo != null)
                {
                    // The ?. yields null when there is no public parameterless constructor, so
                    // such types are skipped. Otherwise the constructor runs only so the property
                    // can be read.
                    var instance = type.GetConstructor(System.Type.EmptyTypes)?.Invoke(null);
                    if (instance != null)
                    {
                        var propertyValue = propertyInfo.GetValue(instance);
                        // Null values are dropped, and other values must cast to T. Example: with
                        // excluded values {1, 2}, a type whose property returns 3 is kept and one
                        // whose property returns 2 is removed.
                        if (propertyValue != null && !excludingPropertyValues.Any(i => i.Equals((T)propertyValue)))
                        {
                            results.Add(type);
                        }
                    }
                }
            }
            return results;
        }
        public static List<Type> FilteringTypesByAttribute<T>(List<Type> types) where T : Attribute
        {
            List<Type> results = new List<Type>();

            foreach (Type type in types)
            {
                // Types that carry no T attribute are left out, and the input order is kept.
                T attribute = type.GetCustomAttribute<T>();
                if (attribute != null)
                {
                    results.Add(type);
                }
            }

            return results;
        }
        public static object GetInstanceOf(Type type, object[] arguments)
        {
            // The constructor is looked up by the runtime types of the arguments. For example,
            // {"a", 5} searches for a constructor taking string and int, and if none matches,
            // GetConstructor returns null and Invoke throws.
            Type[] argumentTypes = GetArgumentTypes(arguments);
            return type.GetConstructor(argumentTypes).Invoke(arguments);
        }
        public static object GetInstanceOf(Type type)
        {
            return type.GetConstructor(System.Type.EmptyTypes).Invoke(null);
        }
        public static Type[] GetArgumentTypes(object[] arguments)
        {
            List<Type> types = new List<Type>();
            foreach (var argument in arguments)
            {
                // A null argument has no runtime type, so every argument must be non-null.
                types.Add(argument.GetType());
            }
            return types.ToArray();
        }
    }
}
