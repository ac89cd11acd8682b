// Stand-in for the Unity 4 engine (UnityEngine.Object): names, Unity's null semantics, Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private static int s_nextId;
        private readonly int _id = ++s_nextId;
        private string _name = string.Empty;
        internal bool _destroyed;

        public virtual string name { get { return _name; } set { _name = value; } }
        public HideFlags hideFlags { get; set; }

        public override bool Equals(object other)
        {
            var o = other as Object;
            if (other != null && (object)o == null) return false;
            return this == o;
        }

        public override int GetHashCode()
        {
            return _id;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        private static bool IsNull(Object o)
        {
            return (object)o == null || o._destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public static Object Instantiate(Object original)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var go = original as GameObject;
            var comp = original as Component;
            if (comp != null) go = comp.gameObject;
            if (go == null)
            {
                // An object that is neither a GameObject nor a Component is copied with
                // MemberwiseClone, so reference fields such as lists and arrays stay shared
                // between original and clone; Unity instead gives the clone its own copies of the
                // serialised fields.
                var copy = (Object)original.MemberwiseClone();
                copy._name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            var root = Serialization.CopyTree(go, map);
            foreach (var pair in map)
                if (pair.Key is Component && !(pair.Key is Transform))
                    Serialization.CopyFields(pair.Key, pair.Value, map);
            root.name = go.name + "(Clone)";
            UnityHost.AddRoot(root);
            if (root.activeSelf) Lifecycle.Activate(root);
            return comp != null ? map[comp] : root;
        }

        // At the end of the frame.
        public static void Destroy(Object obj)
        {
            if (!IsNull(obj)) UnityHost.QueueDestroy(obj);
        }

        public static void DestroyObject(Object obj)
        {
            Destroy(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target is Component ? ((Component)target).gameObject : target as GameObject;
            // There are no level loads here: the mark only records that the object is to survive them.
            if (go != null) go.transform.root.gameObject._dontDestroyOnLoad = true;
        }

        internal static void DestroyNow(Object obj)
        {
            if (IsNull(obj)) return;
            var go = obj as GameObject;
            var comp = obj as Component;
            if (go != null)
            {
                if (go.activeInHierarchy && !go._isAsset) Lifecycle.Deactivate(go);
                Lifecycle.DestroyTree(go);
                var parent = go.transform._parent;
                if (parent != null) parent._children.RemoveAll(t => ReferenceEquals(t, go.transform));
                else UnityHost.RemoveRoot(go);
            }
            else if (comp != null && !(comp is Transform))
            {
                var owner = comp.gameObject;
                if (owner != null && owner.Live) Lifecycle.Disable(comp);
                if (comp._awoken) Lifecycle.Call(comp, "OnDestroy");
                if (owner != null) owner._components.RemoveAll(c => ReferenceEquals(c, comp));
                comp._destroyed = true;
                UnityHost.StopAll(comp as MonoBehaviour, true);
            }
            else obj._destroyed = true;
        }
    }

    // Unity's serialisation as Instantiate, AddComponent and the prefab builder need it: the public and
    // [SerializeField] instance fields of serialisable types, copied with references into the copied
    // hierarchy remapped; null strings, arrays, lists and [Serializable] classes become empty values.
    internal static class Serialization
    {
        private static readonly Dictionary<Type, FieldInfo[]> s_fields = new Dictionary<Type, FieldInfo[]>();

        public static FieldInfo[] Fields(Type type)
        {
            FieldInfo[] result;
            if (s_fields.TryGetValue(type, out result)) return result;
            var list = new List<FieldInfo>();
            var chain = new List<Type>();
            for (var t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType) chain.Insert(0, t);
            foreach (var t in chain)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                    if (IsSerializable(f.FieldType)) list.Add(f);
                }
            result = list.ToArray();
            s_fields[type] = result;
            return result;
        }

        private static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
            if (IsList(t)) return IsSerializable(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsGenericType || t.IsAbstract || t.IsInterface) return false;
            if (t.Assembly == typeof(object).Assembly) return t.IsValueType;
            return t.IsValueType || (t.IsDefined(typeof(SerializableAttribute), false) && HasDefaultConstructor(t));
        }

        private static bool HasDefaultConstructor(Type t)
        {
            return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
        }

        private static bool IsList(Type t)
        {
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        }

        private static object Empty(Type t, int depth)
        {
            if (t == typeof(string)) return string.Empty;
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            if (IsList(t)) return Activator.CreateInstance(t);
            if (t.IsClass && !typeof(Object).IsAssignableFrom(t) && depth < 6)
            {
                var o = Activator.CreateInstance(t, true);
                Normalize(o, depth + 1);
                return o;
            }
            return null;
        }

        public static void Normalize(object target, int depth = 0)
        {
            foreach (var f in Fields(target.GetType()))
                if (!f.FieldType.IsValueType && f.GetValue(target) == null)
                    f.SetValue(target, Empty(f.FieldType, depth));
        }

        public static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth = 0)
        {
            foreach (var f in Fields(src.GetType()))
                f.SetValue(dst, Copy(f.GetValue(src), f.FieldType, map, depth));
        }

        private static object Copy(object v, Type type, Dictionary<Object, Object> map, int depth)
        {
            if (v == null) return Empty(type, depth);
            var o = v as Object;
            if ((object)o != null)
            {
                Object m;
                return map.TryGetValue(o, out m) ? m : o;
            }
            if (type.IsValueType || v is string) return v;
            if (type.IsArray)
            {
                var a = (Array)v;
                var n = Array.CreateInstance(type.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(Copy(a.GetValue(i), type.GetElementType(), map, depth), i);
                return n;
            }
            if (IsList(type))
            {
                var l = (IList)Activator.CreateInstance(type);
                var et = type.GetGenericArguments()[0];
                foreach (var item in (IList)v) l.Add(Copy(item, et, map, depth));
                return l;
            }
            if (depth >= 6) return null;
            var c = Activator.CreateInstance(v.GetType(), true);
            CopyFields(v, c, map, depth + 1);
            return c;
        }

        public static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            var dst = new GameObject(src.name, false);
            dst._activeSelf = src._activeSelf;
            map[src] = dst;
            map[src.transform] = dst.transform;
            dst.transform.SetLocal(src.transform.localPosition, src.transform.localRotation, src.transform.localScale);
            foreach (var c in src._components)
            {
                if (c is Transform) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n._gameObject = dst;
                dst._components.Add(n);
                map[c] = n;
            }
            foreach (var child in src.transform._children)
            {
                var cc = CopyTree(child.gameObject, map);
                cc.transform._parent = dst.transform;
                dst.transform._children.Add(cc.transform);
            }
            return dst;
        }
    }
}
