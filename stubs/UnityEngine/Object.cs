// Stand-in for UnityEngine.Object: names, Unity's fake null for destroyed objects, Destroy at the end of
// the frame, DestroyImmediate, FindObjectOfType, and Instantiate, which clones a whole hierarchy with the
// serialized fields of its components and points references inside the clone at the clone's own objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string m_Name = string.Empty;
        internal bool m_Destroyed;

        public virtual string name
        {
            get => m_Name;
            set => m_Name = value;
        }

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.m_Destroyed;

        public static implicit operator bool(Object o) => !IsNull(o);
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);
        public override int GetHashCode() => base.GetHashCode();
        /// <summary>
        /// Unity's ToString gives the name followed by the type in parentheses, but this stub gives
        /// the name alone.
        /// </summary>
        public override string ToString() => name;

        public static void Destroy(Object obj)
        {
            if (obj)
            {
                PlayerLoop.QueueDestroy(obj);
            }
        }

        public static void DestroyImmediate(Object obj)
        {
            if (!obj)
            {
                return;
            }
            if (obj is Component component && !(obj is Transform))
            {
                component.gameObject.RemoveComponent(component);
                return;
            }
            GameObject go = obj is Transform t ? t.gameObject : obj as GameObject;
            if (go == null)
            {
                obj.m_Destroyed = true;
                return;
            }
            go.DestroyHierarchy();
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (Component component in PlayerLoop.Components)
            {
                if (component is T found && !component.m_Destroyed && component.gameObject.activeInHierarchy)
                {
                    return found;
                }
            }
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = new List<T>();
            foreach (Component component in PlayerLoop.Components)
            {
                if (component is T match && !component.m_Destroyed && component.gameObject.activeInHierarchy)
                {
                    found.Add(match);
                }
            }
            return found.ToArray();
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent);

        static Object Clone(Object original, Transform parent)
        {
            if (!original)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original is Component c ? c.gameObject : original as GameObject;
            if (source == null)
            {
                // Unity can also instantiate other objects, such as ScriptableObjects. This stub
                // throws ArgumentException for anything that is neither a GameObject nor a
                // Component.
                throw new ArgumentException("Only GameObjects and Components are instantiated here.");
            }

            var map = new Dictionary<Object, Object>();
            GameObject copy = CloneObjects(source, map);
            copy.name = source.name + "(Clone)";
            foreach (var pair in map)
            {
                if (pair.Key is Component from && !(from is Transform))
                {
                    CopySerializedFields(from, pair.Value, map);
                }
            }
            copy.transform.AttachTo(parent);
            if (copy.activeInHierarchy)
            {
                copy.Activate();
            }
            return map[original];
        }

        static GameObject CloneObjects(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, source.transform is RectTransform, false);
            copy.layer = source.layer;
            copy.SetActiveSilently(source.activeSelf);
            source.transform.CopyLocalTo(copy.transform);
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component component in source.Components)
            {
                if (!(component is Transform))
                {
                    map[component] = copy.CreateComponent(component.GetType());
                }
            }
            foreach (Transform child in source.transform)
            {
                CloneObjects(child.gameObject, map).transform.AttachTo(copy.transform);
            }
            return copy;
        }

        internal static void CopySerializedFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo field in Serializer.Fields(from.GetType()))
            {
                field.SetValue(to, CopyValue(field.GetValue(from), map));
            }
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object reference:
                    return map.TryGetValue(reference, out Object mapped) ? mapped : reference;
                case string _:
                    return value;
                case Array array:
                    var arrayCopy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++)
                    {
                        arrayCopy.SetValue(CopyValue(array.GetValue(i), map), i);
                    }
                    return arrayCopy;
                case IList list:
                    var listCopy = (IList)Activator.CreateInstance(list.GetType());
                    foreach (object item in list)
                    {
                        listCopy.Add(CopyValue(item, map));
                    }
                    return listCopy;
            }
            Type type = value.GetType();
            if (type.IsValueType)
            {
                return value;
            }
            object copy = Activator.CreateInstance(type, true);
            CopySerializedFields(value, copy, map);
            return copy;
        }
    }

    /// <summary>
    /// Unity's serialization rules, shared by Instantiate and JsonUtility: public or [SerializeField] instance
    /// fields whose type Unity serializes.
    /// </summary>
    internal static class Serializer
    {
        static readonly Dictionary<Type, List<FieldInfo>> s_Fields = new Dictionary<Type, List<FieldInfo>>();

        internal static List<FieldInfo> Fields(Type type)
        {
            if (s_Fields.TryGetValue(type, out List<FieldInfo> fields))
            {
                return fields;
            }
            fields = new List<FieldInfo>();
            var chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                chain.Insert(0, t);
            }
            foreach (Type t in chain)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool marked = field.IsPublic || field.IsDefined(typeof(SerializeField), true);
                    if (marked && !field.IsDefined(typeof(NonSerializedAttribute), false) && !field.IsInitOnly && IsSerializable(field.FieldType))
                    {
                        fields.Add(field);
                    }
                }
            }
            s_Fields[type] = fields;
            return fields;
        }

        internal static Type ElementType(Type type)
        {
            if (type.IsArray)
            {
                return type.GetElementType();
            }
            return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
        }

        internal static bool IsSerializable(Type type)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type))
            {
                return true;
            }
            Type element = ElementType(type);
            if (element != null)
            {
                return ElementType(element) == null && IsSerializable(element);
            }
            if (typeof(Delegate).IsAssignableFrom(type) || type.IsAbstract || type.IsInterface)
            {
                return false;
            }
            bool fromSystem = type.Namespace != null && type.Namespace.StartsWith("System");
            return !fromSystem && type.IsDefined(typeof(SerializableAttribute), false);
        }
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// Unity's CreateInstance sends Awake and OnEnable to the new instance and does not need a
        /// public parameterless constructor. This stub only calls new T().
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject, new()
        {
            return new T();
        }
    }

    /// <summary>
    /// Art is not in the repository: a sprite is a blank placeholder of 100 x 100 pixels, one unit square.
    /// </summary>
    public class Sprite : Object
    {
        public Sprite(string name)
        {
            this.name = name;
        }

        public Rect rect => new Rect(0, 0, 100, 100);
    }

    /// <summary>
    /// Sound files are not in the repository: a clip is a named placeholder that plays for one second.
    /// </summary>
    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }

        public float length => 1f;
    }
}
