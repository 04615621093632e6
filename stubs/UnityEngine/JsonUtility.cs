// Stand-in for UnityEngine.JsonUtility, with Unity's field rules: public and [SerializeField] fields of
// serializable types, enums as numbers, nested [Serializable] classes by value, and UnityEngine.Object
// references (art and sound) as their names, read back as blank placeholders.
using System;
using System.Collections;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static string ToJson(object obj, bool prettyPrint = false)
        {
            return Write(obj, obj.GetType(), true).ToJsonString(new JsonSerializerOptions { WriteIndented = prettyPrint });
        }

        public static T FromJson<T>(string json)
        {
            object obj = Activator.CreateInstance(typeof(T), true);
            FromJsonOverwrite(json, obj);
            return (T)obj;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            Fill(objectToOverwrite, JsonNode.Parse(json).AsObject());
        }

        /// <summary>
        /// The object handed to ToJson is written by its fields even when it is a UnityEngine.Object (an
        /// asset or a behaviour), as Unity does; references below it are written as names.
        /// </summary>
        static JsonNode Write(object value, Type type, bool root = false)
        {
            if (!root && typeof(Object).IsAssignableFrom(type))
            {
                var reference = value as Object;
                return JsonValue.Create(reference ? reference.name : string.Empty);
            }
            if (type == typeof(string))
            {
                return JsonValue.Create((string)value ?? string.Empty);
            }
            if (type.IsEnum)
            {
                return JsonValue.Create(Convert.ToInt64(value));
            }
            if (type.IsPrimitive)
            {
                return JsonNode.Parse(JsonSerializer.Serialize(value, type));
            }
            Type element = Serializer.ElementType(type);
            if (element != null)
            {
                var array = new JsonArray();
                if (value != null)
                {
                    foreach (object item in (IEnumerable)value)
                    {
                        array.Add(Write(item, element));
                    }
                }
                return array;
            }
            value = value ?? Activator.CreateInstance(type, true);
            var node = new JsonObject();
            foreach (FieldInfo field in Serializer.Fields(type))
            {
                node[field.Name] = Write(field.GetValue(value), field.FieldType);
            }
            return node;
        }

        static void Fill(object target, JsonObject node)
        {
            foreach (FieldInfo field in Serializer.Fields(target.GetType()))
            {
                if (node.TryGetPropertyValue(field.Name, out JsonNode value))
                {
                    field.SetValue(target, Read(value, field.FieldType));
                }
            }
        }

        static object Read(JsonNode node, Type type)
        {
            if (typeof(Object).IsAssignableFrom(type))
            {
                string name = node?.GetValue<string>();
                if (string.IsNullOrEmpty(name))
                {
                    return null;
                }
                ConstructorInfo placeholder = type.GetConstructor(new[] { typeof(string) });
                return placeholder?.Invoke(new object[] { name });
            }
            if (type == typeof(string))
            {
                return node?.GetValue<string>() ?? string.Empty;
            }
            if (type.IsEnum)
            {
                return Enum.ToObject(type, node.GetValue<long>());
            }
            if (type.IsPrimitive)
            {
                return node.Deserialize(type);
            }
            Type element = Serializer.ElementType(type);
            if (element != null)
            {
                JsonArray items = node.AsArray();
                if (type.IsArray)
                {
                    var array = Array.CreateInstance(element, items.Count);
                    for (int i = 0; i < items.Count; i++)
                    {
                        array.SetValue(Read(items[i], element), i);
                    }
                    return array;
                }
                var list = (IList)Activator.CreateInstance(type);
                foreach (JsonNode item in items)
                {
                    list.Add(Read(item, element));
                }
                return list;
            }
            object obj = Activator.CreateInstance(type, true);
            Fill(obj, node.AsObject());
            return obj;
        }
    }
}
