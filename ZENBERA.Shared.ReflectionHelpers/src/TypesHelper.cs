/*
 * Collects concrete (non-abstract) classes that derive from a base type, either from a given
 * assembly or from the assembly that declares the base type, optionally minus excluded types.
 * FilteringTypesByProperty then narrows such a list by creating an instance of each type and
 * reading one of its public properties. GetInstanceOf builds an instance by matching a constructor
 * to the runtime types of the arguments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace ZENBERA.Shared.ReflectionHelpers
{
    public class TypesHelper
    {
        public static List<Type> GetAllSubclassOf(Type baseType, Assembly assembly)
        {
            List<Type> result = new List<Type>();
            // IsSubclassOf below is false for baseType itself, so the result holds only types that
            // derive from it, never the base type.
            Type[] types = assembly.GetTypes();
            if (types != null)
            { 
                foreach (Type type in types)
                {
                    if (type.IsSubclassOf(baseType) && !type.IsAbstract)
                    {
                        result.Add(type);
                    }
                }
            }
            return result;
        }
        public static List<Type> GetAllSubclassOf(Type baseType)
        {
            List<Type> result = new List<Type>();
            // Only the assembly that declares baseType is searched, so subclasses defined in other
            // assemblies are not found.
            Type[] types = baseType.Module.Assembly.GetTypes();
            if (types != null)
            { 
                foreach (Type type in types)
                {
                    if (type.IsSubclassOf(baseType) && !type.IsAbstract)
                    {
                        result.Add(type);
                    }
                }
            }
            return result;
        }
        public static List<Type> GetAllSubclassOf(Type baseType, Type excludingType)
        {
            List<Type> result = new List<Type>();
            Type[] types = baseType.Module.Assembly.GetTypes();
            if (types != null)
            { 
                foreach (Type type in types)
                {
                    // Example: with base Shape and concrete Circle and Square, excluding Circle
                    // returns only Square.
                    if (type.IsSubclassOf(baseType) && !type.IsAbstract && !type.IsEquivalentTo(excludingType))
                    {
                        result.Add(type);
                    }
                }
            }
            return result;
        }
        public static List<Type> GetAllSubclassOf(Type baseType, Type[] excludingTypes)
        {
            List<Type> result = new List<Type>();
            Type[] types = baseType.Module.Assembly.GetTypes();
            if (types != null)
            { 
                foreach (Type type in types)
                {
                    // Becomes true if the type matches any entry; an empty excludingTypes array
                    // excludes nothing.
                    bool containsType = false;
                    foreach (Type excludingType in excludingTypes)
                    {
                        containsType |= type.IsEquivalentTo(excludingType);
                    }
                    if (type.IsSubclassOf(baseType) && !type.IsAbstract && !containsType)
                    {
                        result.Add(type);
                    }
                }
            }
            return result;
        }
        public static List<Type> FilteringTypesByProperty<T>(List<Type> types, string propertyName, T[] excludingPropertyValues)
        {
            List<Type> result = new List<Type>();
            foreach (Type type in types)
            {
                PropertyInfo property = type.GetProperty(propertyName, BindingFlags.FlattenHierarchy | BindingFlags.Instance | BindingFlags.Public);
                if (property != null)
                {
                    // Only types with a public parameterless constructor can be checked, because a
                    // throwaway instance is needed to read the instance property. Types lacking
                    // the property or the constructor, or whose value is null, are dropped.
                    ConstructorInfo constructor = type.GetConstructor(Type.EmptyTypes);
                    object instance = constructor != null ? constructor.Invoke(null) : null;
                    if (instance != null)
                    {
                        object propertyValue = property.GetValue(instance);
                        if (propertyValue != null)
                        {
                            // The value is cast to T and compared with Equals. Example: with Kind
                            // values "A" and "B" and ["B"] excluded, only the type whose Kind is
                            // "A" is kept.
                            bool propertyValueIsOkToInclude = !excludingPropertyValues.Any(c => c.Equals((T)propertyValue));
                            if (propertyValueIsOkToInclude)
                            {
                                result.Add(type);
                            }
                        }
                    }
                }
            }
            return result;
        }
        public static object GetInstanceOf(Type type, object[] arguments)
        {
            // The constructor lookup uses the runtime types of the arguments; if no public
            // constructor matches, GetConstructor returns null and Invoke throws.
            Type[] argumentTypes = GetArgumentTypes(arguments);
            return type.GetConstructor(argumentTypes).Invoke(arguments);
        }
        public static object GetInstanceOf(Type type)
        {
            return type.GetConstructor(Type.EmptyTypes).Invoke(null);
        }
        public static Type[] GetArgumentTypes(object[] arguments)
        {
            List<Type> types = new List<Type>();
            foreach (object argument in arguments)
            {
                // Every argument must be non-null, since GetType is called on each one.
                types.Add(argument.GetType());
            }
            return types.ToArray();
        }
    }
}
