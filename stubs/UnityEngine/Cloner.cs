// Stand-in of the Unity engine (Object.Instantiate): deep-copies a hierarchy and its components, copying public and
// [SerializeField] fields of serializable types and remapping references inside the copied hierarchy to the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        private static readonly Dictionary<Type, FieldInfo[]> _fields = new Dictionary<Type, FieldInfo[]>();

        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation, string name = null)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?._gameObject;
            if (src == null)
            {
                Object copy = original.ShallowCopy();
                copy._destroyed = false;
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            bool prev = EngineLoop.BuildingAsset;
            EngineLoop.BuildingAsset = true;
            GameObject root;
            try { root = CopyTree(src, null, map, pairs); }
            finally { EngineLoop.BuildingAsset = prev; }
            foreach (KeyValuePair<Component, Component> p in pairs)
            {
                CopyFields(p.Key, p.Value, p.Key.GetType(), map, 0);
                if (p.Key is Behaviour b) ((Behaviour)p.Value)._enabled = b._enabled;
            }
            root.name = name ?? src.name + "(Clone)";
            root._transform.localPosition = position ?? src._transform.position;
            root._transform.localRotation = rotation ?? src._transform.rotation;
            if (!prev) EngineLoop.EnterScene(root);
            return (Object)map[original];
        }

        private static GameObject CopyTree(GameObject s, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject d = new GameObject(s.name);
            d._activeSelf = s._activeSelf;
            d.layer = s.layer;
            d.tag = s.tag;
            map[s] = d;
            map[s._transform] = d._transform;
            d._transform.localPosition = s._transform.localPosition;
            d._transform.localRotation = s._transform.localRotation;
            d._transform.localScale = s._transform.localScale;
            if (parent != null) { d._transform._parent = parent; parent._children.Add(d._transform); }
            foreach (Component c in s._components)
            {
                if (c is Transform || c._destroyed) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n._gameObject = d;
                d._components.Add(n);
                map[c] = n;
                pairs.Add(new KeyValuePair<Component, Component>(c, n));
            }
            foreach (Transform child in s._transform._children)
                if (!child._gameObject._destroyed) CopyTree(child._gameObject, d._transform, map, pairs);
            return d;
        }

        private static FieldInfo[] FieldsOf(Type type)
        {
            if (_fields.TryGetValue(type, out FieldInfo[] found)) return found;
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Serializable(f.FieldType))
                        list.Add(f);
            return _fields[type] = list.ToArray();
        }

        private static void CopyFields(object src, object dst, Type type, Dictionary<object, object> map, int depth)
        {
            foreach (FieldInfo f in FieldsOf(type)) f.SetValue(dst, CopyValue(f.GetValue(src), f.FieldType, map, depth));
        }

        private static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && Element(t.GetElementType());
            if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && Element(t.GetGenericArguments()[0]);
            // Every struct counts as serializable and CopyValue later returns it whole, so Object
            // references inside a struct keep pointing at the originals; Unity serializes only
            // structs marked [Serializable], field by field, and remaps such references.
            if (t.IsValueType) return true;
            return t.IsClass && !t.IsAbstract && (t.Attributes & TypeAttributes.Serializable) != 0
                && t.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(t);
        }

        private static bool Element(Type e) { return !e.IsArray && !e.IsGenericType && Serializable(e); }

        private static object CopyValue(object v, Type type, Dictionary<object, object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out object c) ? c : o;
            if (type.IsArray)
            {
                Array a = (Array)v;
                Type et = type.GetElementType();
                Array r = Array.CreateInstance(et, a.Length);
                for (int i = 0; i < a.Length; i++) r.SetValue(CopyValue(a.GetValue(i), et, map, depth), i);
                return r;
            }
            if (type.IsGenericType)
            {
                Type et = type.GetGenericArguments()[0];
                IList r = (IList)Activator.CreateInstance(type);
                foreach (object x in (IList)v) r.Add(CopyValue(x, et, map, depth));
                return r;
            }
            if (type.IsValueType || type == typeof(string)) return v;
            if (depth >= 7) return null;
            object copy;
            try { copy = Activator.CreateInstance(v.GetType(), true); }
            catch (MissingMethodException) { copy = RuntimeHelpers.GetUninitializedObject(v.GetType()); }
            CopyFields(v, copy, v.GetType(), map, depth + 1);
            return copy;
        }
    }
}
