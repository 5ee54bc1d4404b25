// Stand-in for the Unity engine: Instantiate, a deep copy through the serialized fields with references remapped.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        private static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

        /// <summary>
        /// The fields Unity would serialize: public or [SerializeField], not static, not [NonSerialized], of a
        /// serializable type. Engine classes (this assembly) keep all their fields that way, as Unity's native
        /// side does. The walk stops at Component/Object, whose state is the engine's.
        /// </summary>
        public static FieldInfo[] SerializedFields(Type type)
        {
            if (!s_Fields.TryGetValue(type, out FieldInfo[] fields))
            {
                List<FieldInfo> list = new List<FieldInfo>();
                for (Type t = type; t != null && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        bool marked = f.IsPublic || f.IsDefined(typeof(SerializeField), false) || t.Assembly == typeof(Object).Assembly;
                        if (marked && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && IsSerializable(f.FieldType))
                        {
                            list.Add(f);
                        }
                    }
                }
                fields = list.ToArray();
                s_Fields[type] = fields;
            }
            return fields;
        }

        public static bool IsSerializable(Type t)
        {
            if (t.IsArray)
            {
                // Nested collections such as int[][] pass this check, as does List<List<int>>
                // below, and are copied. Unity does not serialize nested collections.
                return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return IsSerializable(t.GetGenericArguments()[0]);
            }
            // Any non-generic struct counts here and is later copied whole by value, private
            // fields included. Unity serializes a custom struct only when it is marked
            // [Serializable], and then only its serializable fields.
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || t.IsValueType && !t.IsGenericType || IsPlainClass(t);
        }

        /// <summary>A [Serializable] class of the program (not a delegate, not a library collection).</summary>
        public static bool IsPlainClass(Type t)
        {
            return t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t)
                && t.Assembly != typeof(object).Assembly && !typeof(Object).IsAssignableFrom(t) && !t.IsGenericTypeDefinition;
        }

        public static Object Instantiate(Object original, Transform parent, bool worldPositionStays)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject source = original is Component comp ? comp.gameObject : original as GameObject;
            if (source == null)
            {
                Object copy = (Object)Create(original.GetType());
                CopyFields(original, copy, map, 0);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            GameObject root = CopyTree(source, map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component)
                {
                    CopyFields(pair.Key, pair.Value, map, 0);
                }
            }
            root.name = source.name + "(Clone)";
            Transform rt = root.m_Transform;
            if (parent != null)
            {
                rt.SetParent(parent, false);
            }
            if (parent == null || worldPositionStays)
            {
                rt.position = source.transform.position;
                rt.rotation = source.transform.rotation;
            }
            Publish(root);
            if (parent == null)
            {
                PlayerLoop.s_Roots.Add(root);
            }
            root.RefreshTree();
            return map[original];
        }

        private static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name, true);
            go.tag = source.tag;
            go.m_ActiveSelf = source.m_ActiveSelf;
            map[source] = go;
            foreach (Component c in source.m_Components)
            {
                if (c is Transform)
                {
                    if (c is RectTransform)
                    {
                        go.AddComponent(typeof(RectTransform));
                    }
                    map[c] = go.m_Transform;
                }
                else
                {
                    Component copy = (Component)Create(c.GetType());
                    go.Attach(copy);
                    map[c] = copy;
                }
            }
            foreach (Transform child in source.m_Transform.m_Children)
            {
                CopyTree(child.m_GameObject, map).m_Transform.SetParent(go.m_Transform, false);
            }
            return go;
        }

        /// <summary>Moves a built tree (out of the scene until now) into the scene, without messages yet.</summary>
        internal static void Publish(GameObject go)
        {
            go.m_Asset = false;
            foreach (Component c in go.m_Components)
            {
                PlayerLoop.s_Components.Add(c);
            }
            foreach (Transform child in go.m_Transform.m_Children)
            {
                Publish(child.m_GameObject);
            }
        }

        internal static object Create(Type t)
        {
            if (typeof(ScriptableObject).IsAssignableFrom(t))
            {
                return ScriptableObject.CreateInstance(t);
            }
            return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true)
                : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
        }

        private static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in SerializedFields(from.GetType()))
            {
                f.SetValue(to, Copy(f.GetValue(from), map, depth));
            }
        }

        private static object Copy(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value == null)
            {
                return null;
            }
            if (value is Object o)
            {
                return map.TryGetValue(o, out Object mapped) ? mapped : o;
            }
            Type t = value.GetType();
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(Copy(array.GetValue(i), map, depth), i);
                }
                return copy;
            }
            if (value is IList list && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object item in list)
                {
                    copy.Add(Copy(item, map, depth));
                }
                return copy;
            }
            if (IsPlainClass(t) && depth < 10)
            {
                object copy = Create(t);
                CopyFields(value, copy, map, depth + 1);
                return copy;
            }
            return t.IsValueType || value is string ? value : null;
        }
    }
}
