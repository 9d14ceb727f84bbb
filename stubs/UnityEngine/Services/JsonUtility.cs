// Stand-in for Unity's JsonUtility: System.Text.Json over the fields that Unity's serializer writes.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public static class JsonUtility
    {
        private static readonly JsonSerializerOptions compact = CreateOptions(false);
        private static readonly JsonSerializerOptions pretty = CreateOptions(true);

        public static string ToJson(object obj) { return ToJson(obj, false); }

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            Type type = obj.GetType();
            if (!IsObjectType(type)) return "{}";
            return JsonSerializer.Serialize(obj, type, prettyPrint ? pretty : compact);
        }

        public static T FromJson<T>(string json)
        {
            object result = FromJson(json, typeof(T));
            return result == null ? default(T) : (T)result;
        }

        public static object FromJson(string json, Type type)
        {
            if (type == null) throw new ArgumentNullException(nameof(type));
            if (string.IsNullOrEmpty(json)) return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (typeof(Object).IsAssignableFrom(type))
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            if (!IsObjectType(type)) throw new ArgumentException("JSON must represent an object type.");
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(json))
                {
                    if (doc.RootElement.ValueKind != JsonValueKind.Object)
                        throw new ArgumentException("JSON must represent an object type.");
                    return doc.RootElement.Deserialize(type, compact);
                }
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message, e);
            }
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (objectToOverwrite == null) throw new ArgumentNullException(nameof(objectToOverwrite));
            if (string.IsNullOrEmpty(json)) return;
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(json))
                {
                    if (doc.RootElement.ValueKind != JsonValueKind.Object)
                        throw new ArgumentException("JSON must represent an object type.");
                    var fields = new Dictionary<string, FieldInfo>();
                    foreach (FieldInfo field in SerializedFields(objectToOverwrite.GetType())) fields[field.Name] = field;
                    foreach (JsonProperty member in doc.RootElement.EnumerateObject())
                    {
                        FieldInfo field;
                        if (fields.TryGetValue(member.Name, out field))
                            field.SetValue(objectToOverwrite, member.Value.Deserialize(field.FieldType, compact));
                    }
                }
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message, e);
            }
        }

        private static JsonSerializerOptions CreateOptions(bool indented)
        {
            var resolver = new DefaultJsonTypeInfoResolver();
            resolver.Modifiers.Add(UseUnityFields);
            var options = new JsonSerializerOptions
            {
                TypeInfoResolver = resolver,
                WriteIndented = indented,
                NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals,
            };
            if (indented) options.IndentSize = 4;
            return options;
        }

        /// <summary>Replaces the properties of an object contract by the fields Unity serializes.</summary>
        private static void UseUnityFields(JsonTypeInfo typeInfo)
        {
            if (typeInfo.Kind != JsonTypeInfoKind.Object) return;
            typeInfo.Properties.Clear();
            foreach (FieldInfo field in SerializedFields(typeInfo.Type))
            {
                FieldInfo f = field;
                JsonPropertyInfo property = typeInfo.CreateJsonPropertyInfo(f.FieldType, f.Name);
                property.Get = f.GetValue;
                property.Set = f.SetValue;
                typeInfo.Properties.Add(property);
            }
            Type type = typeInfo.Type;
            if (!type.IsValueType && !type.IsAbstract && type.GetConstructor(Type.EmptyTypes) == null)
            {
                ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                if (ctor != null) typeInfo.CreateObject = () => ctor.Invoke(null);
                else typeInfo.CreateObject = () => RuntimeHelpers.GetUninitializedObject(type);
            }
        }

        /// <summary>Public fields without [NonSerialized] and non-public ones with [SerializeField], the game's base classes included.</summary>
        private static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            var seen = new HashSet<string>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
            {
                // The engine's own bases (MonoBehaviour, Behaviour...) add nothing, as in Unity.
                if (typeof(Object).IsAssignableFrom(t) && t.Assembly == typeof(Object).Assembly) break;
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsInitOnly || field.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (!field.IsPublic && !field.IsDefined(typeof(SerializeField), true)) continue;
                    if (!IsSerializableType(field.FieldType, true)) continue;
                    if (seen.Add(field.Name)) yield return field;
                }
            }
        }

        private static bool IsSerializableType(Type type, bool allowCollection)
        {
            if (type.IsPrimitive || type == typeof(string) || type.IsEnum) return type != typeof(IntPtr) && type != typeof(UIntPtr);
            if (type.IsArray)
                return allowCollection && type.GetArrayRank() == 1 && IsSerializableType(type.GetElementType(), false);
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                return allowCollection && IsSerializableType(type.GetGenericArguments()[0], false);
            // Fields that hold a UnityEngine.Object, alone or in an array or List, are left out of
            // the JSON here; Unity writes such a reference as an instance ID.
            return !typeof(Object).IsAssignableFrom(type) && IsObjectType(type);
        }

        /// <summary>A struct or class whose fields Unity writes as a JSON object.</summary>
        private static bool IsObjectType(Type type)
        {
            if (type.IsPrimitive || type.IsEnum || type.IsArray || type.IsPointer || type.IsInterface) return false;
            if (typeof(Delegate).IsAssignableFrom(type)) return false;
            string ns = type.Namespace ?? "";
            if (ns == "System" || ns.StartsWith("System.", StringComparison.Ordinal)) return false;
            if (typeof(Object).IsAssignableFrom(type)) return type.IsSubclassOf(typeof(MonoBehaviour)) || type.IsSubclassOf(typeof(ScriptableObject));
            if (type.IsAbstract || type.IsGenericTypeDefinition) return false;
            if (ns == "UnityEngine" || ns.StartsWith("UnityEngine.", StringComparison.Ordinal)) return type.IsValueType || type.IsDefined(typeof(SerializableAttribute), false);
            return type.IsDefined(typeof(SerializableAttribute), false);
        }
    }
}
