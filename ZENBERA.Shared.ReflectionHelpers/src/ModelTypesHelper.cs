/*
 * Finds concrete subclasses of a base type inside assemblies tagged with a DaAttribute whose
 * Metadata equals a given string. Each assembly that passes the tag check is handed to
 * TypesHelper.GetAllSubclassOf, and the per-assembly lists are concatenated. One method sweeps
 * every assembly loaded in the current AppDomain, and the other checks a single given assembly.
 */
using ZENBERA.Shared.CustomAttributes;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace ZENBERA.Shared.ReflectionHelpers
{
    public class ModelTypesHelper
    {
        public static List<Type> GetAllDomainSubclassOf(Type baseType, string metadataDa)
        {
            List<Type> possibleTypes = new List<Type>();
            // A null or empty tag returns an empty list before any assembly attribute is read.
            if (string.IsNullOrEmpty(metadataDa))
            {
                return possibleTypes;
            }
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                // An AppDomainUnloadedException is swallowed so that one unloaded assembly does
                // not stop the scan of the rest.
                try
                {
                    DaAttribute daAttribute = assembly.GetCustomAttribute<DaAttribute>();
                    if (daAttribute != null && daAttribute.Metadata.Equals(metadataDa))
                    {
                        List<Type> assemblyPossibleTypes = TypesHelper.GetAllSubclassOf(baseType, assembly);
                        possibleTypes.AddRange(assemblyPossibleTypes);
                    }
                }
                catch (AppDomainUnloadedException)
                {
                }
            }
            return possibleTypes;
        }
        /// <summary>
        /// Tests only the given assembly, with "DaModel" as the default tag; an untagged or
        /// differently tagged assembly yields an empty list.
        /// </summary>
        public static List<Type> GetDomainSubclassOf(Type baseType, Assembly assembly, string metadataDa = "DaModel")
        {
            List<Type> possibleTypes = new List<Type>();
            if (string.IsNullOrEmpty(metadataDa))
            {
                return possibleTypes;
            }
            try
            {
                DaAttribute daAttribute = assembly.GetCustomAttribute<DaAttribute>();
                if (daAttribute != null && daAttribute.Metadata.Equals(metadataDa))
                {
                    List<Type> assemblyPossibleTypes = TypesHelper.GetAllSubclassOf(baseType, assembly);
                    possibleTypes.AddRange(assemblyPossibleTypes);
                }
            }
            catch (AppDomainUnloadedException)
            {
            }
            return possibleTypes;
        }
    }
}
