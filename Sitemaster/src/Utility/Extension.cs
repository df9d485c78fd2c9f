/*
 * Provides two generic helpers. GetList wraps one value in a one-item list. CopyTo uses reflection
 * to copy each property declared on T itself, not inherited ones, from object1 onto object2.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Sitemaster.Utility
{
    static class Extension
    {
        public static List<T> GetList<T>(this T value)
        {
            return new T[] { value }.ToList();
        }


        public static void CopyTo<T>(this T object1, T object2)
        {
            var _type = typeof(T);

            var properties = _type.GetTypeInfo().DeclaredProperties;
            foreach (var property in properties)
            {
                var property_Value = _type.GetRuntimeProperty(property.Name).GetValue(object1, null);

                _type.GetRuntimeProperty(property.Name).SetValue(object2, property_Value);
            }
        }
    }
}
