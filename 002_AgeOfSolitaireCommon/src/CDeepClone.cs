// Game class (from its call sites): deep copy of an object graph (PlayData), fields and collections included.
using System;
using System.Collections.Generic;
using System.Reflection;

public static class CDeepClone
{
    /// <summary>
    /// MemberwiseClone is protected, so calling it through reflection gives a shallow copy of any
    /// object.
    /// </summary>
    static readonly MethodInfo _memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

    public static T DeepClone<T>(T obj)
    {
        // Reference equality keys the map by identity, so two distinct objects whose Equals says
        // they match still get separate copies.
        return (T)Clone(obj, new Dictionary<object, object>(ReferenceEqualityComparer.Instance));
    }

    // Copies every instance field of every class in the hierarchy; shared references stay shared.
    static object Clone(object obj, Dictionary<object, object> copies)
    {
        if (null == obj)
            return null;
        Type type = obj.GetType();
        if (type.IsPrimitive || type.IsEnum || obj is string || obj is decimal)
            return obj;
        object copy;
        // An object reached a second time returns its first copy, so cycles end instead of
        // recursing forever.
        if (copies.TryGetValue(obj, out copy))
            return copy;

        copy = _memberwiseClone.Invoke(obj, null);
        // The copy is registered before its fields are visited, so a cycle leading back to obj
        // finds this copy.
        copies[obj] = copy;
        Array array = copy as Array;
        if (null != array)
        {
            // MemberwiseClone already copied primitive elements.
            if (!type.GetElementType().IsPrimitive)
            {
                for (int i = 0; i < array.Length; ++i)
                    array.SetValue(Clone(array.GetValue(i), copies), i);
            }
            return copy;
        }
        // DeclaredOnly plus the BaseType walk also reaches private fields declared in base
        // classes.
        for (Type t = type; null != t; t = t.BaseType)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!f.FieldType.IsPrimitive)
                    f.SetValue(copy, Clone(f.GetValue(obj), copies));
            }
        }
        return copy;
    }
}
