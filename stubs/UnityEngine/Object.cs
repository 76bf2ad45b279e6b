// Stand-in for the Unity engine (UnityEngine): plain headless version, no rendering.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum HideFlags { HideAndDontSave = 61 }

    public enum SendMessageOptions { DontRequireReceiver }

    public class Object
    {
        string objName;
        internal bool destroyed, destroying;

        public string name
        {
            get { return this is Component c ? c.gameObject.objName : objName; }
            set { if (this is Component c) c.gameObject.objName = value; else objName = value; }
        }

        public HideFlags hideFlags { get; set; }

        public override string ToString() { return (this ? name : "null") + " (" + GetType().Name + ")"; }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && !this; }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static implicit operator bool(Object o) { return (object)o != null && !o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = !a, bn = !b;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static void Destroy(Object obj)
        {
            if (!obj || obj.destroying) return;
            obj.destroying = true;
            Engine.pendingDestroy.Add(obj);
        }

        /// <summary>
        /// Empty in this stub: nothing is kept, unlike Unity, which keeps the object alive when a
        /// new scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        public static GameObject Instantiate(GameObject original) { return Clone(original, null, null, Quaternion.identity); }

        public static GameObject Instantiate(GameObject original, Transform parent) { return Clone(original, parent, null, Quaternion.identity); }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) { return Clone(original, null, position, rotation); }

        // Clones the hierarchy, copying what Unity serializes (engine stand-ins: all their fields) and remapping references into the clone.
        static GameObject Clone(GameObject original, Transform parent, Vector3? position, Quaternion rotation)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject clone = CloneTree(original, map, pairs);
            foreach (KeyValuePair<Component, Component> p in pairs) CopyFields(p.Key, p.Value, map, 0);
            clone.name = original.name + "(Clone)";
            Transform t = clone.transform;
            if (parent != null) t.SetParentQuiet(parent, false);
            if (position.HasValue) { t.position = position.Value; t.rotation = rotation; }
            Engine.Refresh(clone);
            return clone;
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject go = new GameObject(src.name, src.transform is RectTransform) { active = src.activeSelf };
            map[src] = go;
            Transform st = src.transform, t = go.transform;
            map[st] = t;
            t.localPosition = st.localPosition;
            t.localRotation = st.localRotation;
            t.localScale = st.localScale;
            if (st is RectTransform sr) { RectTransform r = (RectTransform)t; r.anchoredPosition = sr.anchoredPosition; r.offsetMin = sr.offsetMin; }
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroying) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(n);
                if (c is Behaviour b) ((Behaviour)n).enabledSelf = b.enabledSelf;
                map[c] = n;
                pairs.Add(new KeyValuePair<Component, Component>(c, n));
            }
            foreach (Transform child in st.children)
                if (!child.gameObject.destroying) CloneTree(child.gameObject, map, pairs).transform.SetParentQuiet(t, false);
            return go;
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            for (System.Type type = src.GetType(); type != null && type != typeof(Object) && type != typeof(Component) && type != typeof(Behaviour) && type != typeof(MonoBehaviour); type = type.BaseType)
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (Serialized(f)) f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
        }

        static bool Serialized(FieldInfo f)
        {
            if (f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
            if (f.DeclaringType.Assembly == typeof(Object).Assembly) return true;
            return (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly && !f.FieldType.IsInterface
                && (!f.FieldType.IsGenericType || f.FieldType.GetGenericTypeDefinition() == typeof(List<>));
        }

        static bool IsSerializable(System.Type t) { return t.IsDefined(typeof(SerializableAttribute), false); }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum || depth > 8) return v;
            if (v is System.Array a)
            {
                System.Array n = System.Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                return n;
            }
            if (v is IList l && v.GetType().IsGenericType)
            {
                IList n = (IList)Activator.CreateInstance(v.GetType());
                foreach (object e in l) n.Add(CopyValue(e, map, depth + 1));
                return n;
            }
            if (v.GetType().IsClass && IsSerializable(v.GetType()) && v.GetType().Assembly != typeof(object).Assembly)
            {
                System.Type t = v.GetType();
                object n = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, System.Type.EmptyTypes) != null
                    ? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
                CopyFields(v, n, map, depth + 1);
                return n;
            }
            // A class instance without [Serializable] ends up here, and the clone shares the
            // source's instance. Unity does not serialize such a field, so it copies nothing into
            // it.
            return v;
        }

        // Unity's serializer creates these before Awake: null lists, arrays, UnityEvents and [Serializable] class fields get empty instances.
        internal static void FillSerialized(object obj, int depth)
        {
            for (System.Type type = obj.GetType(); type != null && type.Assembly != typeof(Object).Assembly; type = type.BaseType)
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    System.Type ft = f.FieldType;
                    if (!Serialized(f) || f.GetValue(obj) != null || typeof(Object).IsAssignableFrom(ft) || ft == typeof(string) || depth > 6) continue;
                    if (ft.IsArray) f.SetValue(obj, System.Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsClass && !ft.IsAbstract && (IsSerializable(ft) || ft.IsGenericType) && ft.GetConstructor(System.Type.EmptyTypes) != null)
                    {
                        object n = Activator.CreateInstance(ft);
                        FillSerialized(n, depth + 1);
                        f.SetValue(obj, n);
                    }
                }
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            T so = (T)Activator.CreateInstance(typeof(T), true);
            so.name = "";
            FillSerialized(so, 0);
            Engine.Send(so, "Awake");
            Engine.Send(so, "OnEnable");
            return so;
        }
    }
}
