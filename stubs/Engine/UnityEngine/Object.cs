// Stand-in for the Unity engine (UnityEngine.Object): names, "destroyed is null" checks, Instantiate, Destroy.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool _destroyed;
        internal string _name;

        public string name
        {
            get { var c = this as Component; return c != null && c._go != null ? c._go._name : _name; }
            set { var c = this as Component; if (c != null && c._go != null) c._go._name = value; else _name = value; }
        }

        internal static bool IsNull(Object o) { return (object)o == null || o._destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }

        public override int GetHashCode() { return base.GetHashCode(); }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null, false, default(Vector3), default(Quaternion)); }

        // A GameObject (or a component's GameObject) is cloned with its hierarchy; any other asset is copied shallowly.
        static Object Clone(Object original, Transform parent, bool place, Vector3 position, Quaternion rotation)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var src = original as GameObject ?? (original as Component)?._go;
            if (src == null)
            {
                // MemberwiseClone leaves reference fields such as lists shared with the original;
                // Unity's Instantiate gives the copy its own serialized data.
                var copy = (Object)original.MemberwiseClone();
                copy._name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            var root = GameObject.CloneTree(src, map, parent, place, position, rotation);
            return original is GameObject ? root : map[original];
        }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        // Unity destroys at the end of the frame (or after t seconds of game time).
        public static void Destroy(Object obj, float t)
        {
            if (!IsNull(obj)) EngineLoop._pendingDestroys.Add(new KeyValuePair<Object, double>(obj, Time._time + t));
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var g = target as GameObject ?? (target as Component)?._go;
            if (g != null) g._transform.root._go._scene = EngineLoop.KeptScene;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            var all = FindObjectsOfType<T>();
            return all.Length > 0 ? all[0] : null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var list = new List<T>();
            foreach (var g in EngineLoop._objects)
            {
                if (!g.activeInHierarchy) continue;
                foreach (var c in g._components)
                    if (c is T t && !c._destroyed) list.Add(t);
            }
            return list.ToArray();
        }
    }
}
