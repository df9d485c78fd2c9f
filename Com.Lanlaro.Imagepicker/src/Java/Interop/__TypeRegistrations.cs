/*
 * Registers Java package mappings with TypeManager, here none, as both arrays are empty; Lookup
 * maps a Java type name to a managed Type, or null when unmapped.
 */
using System;

namespace Java.Interop {

	internal class __TypeRegistrations {

		#pragma warning disable 0162
		public static void RegisterPackages ()
		{
			TypeManager.RegisterPackages (new string[]{
			}, new Converter<string, Type>[]{
			});
		}

		static Type Lookup (string[] mappings, string javaType)
		{
			var managedType = TypeManager.LookupTypeMapping (mappings, javaType);
			if (managedType == null)
				return null;
			return Type.GetType (managedType);
		}
	}
}
