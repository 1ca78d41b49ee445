/*
 * Reflection helpers that convert between an object and a string-keyed dictionary of its property
 * values, in either direction.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace BraroTo
{
    public static class ObjectExtensions
    {
        public static T ToObject<T>(this IDictionary<string, object> source)
            where T : class, new()
        {
            var someObject = new T();
            var someObjectType = someObject.GetType();

            foreach (var item in source)
            {
                // Matches keys by exact, case-sensitive public property name and skips keys with
                // no match. A value of the wrong type makes SetValue throw.
                PropertyInfo propInfo = someObjectType.GetProperty(item.Key);
                if (propInfo != null) 
{
                propInfo.SetValue(someObject, item.Value, null);
				}
            }

            return someObject;
        }

        public static IDictionary<string, object> ToDictionary(this object source, BindingFlags bindingAttr = BindingFlags.Public | BindingFlags.Instance)
        {
			// Each property selected by bindingAttr becomes one entry keyed by its name, which by
			// default means the public instance properties.
			return source.GetType().GetProperties(bindingAttr).ToDictionary
           (
				propInfo => propInfo.Name,
				propInfo => propInfo.GetValue(source, null)
			);
        }
    }
}
