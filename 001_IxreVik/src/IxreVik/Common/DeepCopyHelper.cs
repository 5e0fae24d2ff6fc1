using System.Collections.Generic;
using System.Reflection;
using IxreVik.Common.ArrayExtensions;

namespace IxreVik.Common
{
    /// <summary>
    /// Deep copy of an object graph: strings and primitives are kept as they are, arrays are copied
    /// element by element, other objects are cloned and every instance field of their type and of
    /// its bases is copied deeply. An object reached twice, or through a cycle, is copied once.
    /// </summary>
    public static class DeepCopyHelper
    {
        private static readonly MethodInfo CloneMethod = typeof(object).GetMethod("MemberwiseClone", BindingFlags.NonPublic | BindingFlags.Instance);

        public static T DeepCopy<T>(T original)
        {
            return (T)InternalCopy(original, new Dictionary<object, object>(new ReferenceEqualityComparer()));
        }

        private static bool IsKeptAsItIs(Type type)
        {
            return type == typeof(string) || type.IsPrimitive;
        }

        private static object InternalCopy(object original, IDictionary<object, object> visited)
        {
            if (original == null)
            {
                return null;
            }
            var type = original.GetType();
            if (IsKeptAsItIs(type))
            {
                return original;
            }
            if (visited.TryGetValue(original, out var copied))
            {
                return copied;
            }

            var clone = CloneMethod.Invoke(original, null);
            visited.Add(original, clone);
            if (type.IsArray && !IsKeptAsItIs(type.GetElementType()))
            {
                ((Array)clone).ForEach((array, indices) => array.SetValue(InternalCopy(array.GetValue(indices), visited), indices));
            }
            for (var t = type; t != null; t = t.BaseType)
            {
                foreach (var field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!IsKeptAsItIs(field.FieldType))
                    {
                        field.SetValue(clone, InternalCopy(field.GetValue(clone), visited));
                    }
                }
            }
            return clone;
        }
    }
}
