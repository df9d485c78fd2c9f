// Stand-in for Java.Interop.TypeManager (Mono.Android): the Java-name to .NET-type mappings that bindings register.
using System;
using System.Collections.Generic;

namespace Java.Interop
{
    public static class TypeManager
    {
        /// <summary>
        /// Lookups are only stored here, and no member of this stub reads them, while Mono.Android
        /// consults them when mapping Java types to .NET types.
        /// </summary>
        static readonly Dictionary<string, Converter<string, Type>> packageLookup = new Dictionary<string, Converter<string, Type>>();

        public static void RegisterPackages(string[] packages, Converter<string, Type>[] lookups)
        {
            if (packages.Length != lookups.Length)
                throw new ArgumentException("`packages` and `lookups` arrays must have same number of elements.");
            lock (packageLookup)
            {
                for (int i = 0; i < packages.Length; i++)
                    packageLookup[packages[i]] = lookups[i];
            }
        }

        // Each mapping reads "java/type/Name:Managed.Type, Assembly".
        public static string LookupTypeMapping(string[] mappings, string javaType)
        {
            foreach (var mapping in mappings)
            {
                int c = mapping.IndexOf(':');
                if (c == javaType.Length && string.CompareOrdinal(mapping, 0, javaType, 0, c) == 0)
                    return mapping.Substring(c + 1);
            }
            return null;
        }
    }
}
