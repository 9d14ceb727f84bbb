// Stand-in for Unity's Instantiate: copies a GameObject tree with its components' serialized fields, pointing references inside the tree at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        private static readonly Dictionary<Type, FieldInfo[]> serializedFields = new Dictionary<Type, FieldInfo[]>();

        internal static Object CloneLoose(Object original)
        {
            Object copy = original.ShallowCopy();
            var none = new Dictionary<Object, Object>();
            foreach (FieldInfo f in SerializedFields(original.GetType()))
                f.SetValue(copy, CopyValue(f.GetValue(original), none, 0));
            Host.Register(copy);
            return copy;
        }

        internal static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root = CopyObjects(source, null, map, pairs);
            foreach (var pair in pairs) CopyFields(pair.Key, pair.Value, map);
            foreach (var pair in pairs) Host.OnComponentAdded(pair.Value);
            return root;
        }

        private static GameObject CopyObjects(GameObject source, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var copy = new GameObject(source.name, source.transform is RectTransform);
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.active = source.active;
            copy.isStatic = source.isStatic;
            copy.hideFlags = source.hideFlags;
            copy.transform.CopyValues(source.transform);
            if (parent != null)
            {
                copy.transform.parentTransform = parent;
                parent.children.Add(copy.transform);
            }
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component component in source.components.ToArray())
            {
                if (component is Transform || component.destroyed) continue;
                var clone = (Component)Activator.CreateInstance(component.GetType(), true);
                copy.Attach(clone);
                map[component] = clone;
                pairs.Add(new KeyValuePair<Component, Component>(component, clone));
            }
            foreach (Transform child in source.transform.children.ToArray())
                CopyObjects(child.gameObject, copy.transform, map, pairs);
            return copy;
        }

        /// <summary>The fields Unity serializes: public ones not marked NonSerialized, and others marked SerializeField, of types it can serialize.</summary>
        internal static FieldInfo[] SerializedFields(Type type)
        {
            if (serializedFields.TryGetValue(type, out FieldInfo[] fields)) return fields;
            var list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.GetCustomAttribute<NonSerializedAttribute>() != null) continue;
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (!IsSerializable(f.FieldType)) continue;
                    list.Add(f);
                }
            fields = list.ToArray();
            serializedFields[type] = fields;
            return fields;
        }

        internal static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsPointer) return false;
            if (t.Namespace != null && t.Namespace.StartsWith("System")) return false;
            // Any struct outside the System namespaces counts as serializable here, with or
            // without [Serializable]. Unity serializes a user-defined struct only when it carries
            // that attribute, apart from its own types such as Vector3.
            if (t.IsValueType) return true;
            return !t.IsAbstract && t.GetCustomAttribute<SerializableAttribute>() != null;
        }

        private static void CopyFields(object source, object target, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in SerializedFields(source.GetType()))
                f.SetValue(target, CopyValue(f.GetValue(source), map, 0));
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value == null) return null;
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string || value is decimal) return value;
            if (depth > 10) return null;
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (value is IList list && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(t);
                foreach (object item in list) copy.Add(CopyValue(item, map, depth + 1));
                return copy;
            }
            if (t.IsValueType)
            {
                object boxed = value;
                foreach (FieldInfo f in SerializedFields(t))
                    if (!f.FieldType.IsValueType || !f.FieldType.IsPrimitive) f.SetValue(boxed, CopyValue(f.GetValue(boxed), map, depth + 1));
                return boxed;
            }
            object instance;
            try { instance = Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { instance = RuntimeHelpers.GetUninitializedObject(t); }
            foreach (FieldInfo f in SerializedFields(t)) f.SetValue(instance, CopyValue(f.GetValue(value), map, depth + 1));
            return instance;
        }
    }
}
