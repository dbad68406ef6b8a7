// Stand-in for the Unity engine (UnityEngine.GameObject): components, active state, messages, Find, cloning.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal readonly Transform _transform;
        internal bool _activeSelf = true;
        internal int _scene;    // for a root: the scene id, EngineLoop.KeptScene or EngineLoop.AssetScene

        /// <summary>
        /// This field takes any string, while Unity throws when the tag is not defined in the tag
        /// manager.
        /// </summary>
        public string tag = "Untagged";

        public GameObject(string name)
        {
            _name = name;
            _scene = EngineLoop.NewObjectScene;
            _transform = new Transform();
            _transform._go = this;
            _components.Add(_transform);
            EngineLoop._objects.Add(this);
        }

        public Transform transform { get { return _transform; } }

        public bool activeSelf { get { return _activeSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                if (!_activeSelf || _destroyed) return false;
                var p = _transform._parent;
                return p == null ? _scene != EngineLoop.AssetScene : p._go.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (_activeSelf == value) return;
            bool before = activeInHierarchy;
            _activeSelf = value;
            EngineLoop.Transition(this, before);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform)) return _transform;
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetExisting(r._type) == null) AddComponent(r._type);
            var c = AddRaw(type);
            Placeholder.FillFields(c);
            if (c is Behaviour b && activeInHierarchy) EngineLoop.Activate(b);
            return c;
        }

        internal Component AddRaw(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c._go = this;
            _components.Add(c);
            if (c is Behaviour b) EngineLoop._behaviours.Add(b);
            return c;
        }

        Component GetExisting(Type type)
        {
            foreach (var c in _components)
                if (type.IsInstanceOfType(c) && !c._destroyed) return c;
            return null;
        }

        // Scenes are not written: a missing concrete component is added on lookup, as the scene would have had it.
        public Component GetComponent(Type type)
        {
            if (_destroyed) return null;
            var c = GetExisting(type);
            if (c == null && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract) c = AddComponent(type);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in _components)
                if (c is T t && !c._destroyed) list.Add(t);
            return list.ToArray();
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            // The active state is not checked, so an inactive object still gets the call. Unity
            // sends no message to inactive objects.
            if (!Dispatch(methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }


        // Calls the method on every MonoBehaviour of this object, with the value or without a parameter.
        bool Dispatch(string methodName, object value)
        {
            bool found = false;
            foreach (var c in _components.ToArray())
            {
                if (!(c is MonoBehaviour) || c._destroyed) continue;
                var m = EngineLoop.FindMethod(c.GetType(), methodName, value);
                if (m == null) continue;
                found = true;
                EngineLoop.Call(c, m, m.GetParameters().Length == 0 ? null : new[] { value });
            }
            return found;
        }

        // Active objects only; "a/b" matches an object named b whose parent is named a, "/a" a root named a.
        public static GameObject Find(string name)
        {
            bool rooted = name.StartsWith("/");
            var parts = name.Trim('/').Split('/');
            foreach (var g in EngineLoop._objects)
            {
                if (!g.activeInHierarchy) continue;
                var t = g._transform;
                int i = parts.Length - 1;
                for (; i >= 0 && t != null && t._go._name == parts[i]; i--) t = t._parent;
                if (i < 0 && (!rooted || t == null)) return g;
            }
            return null;
        }

        // Copies src and its children (components with their fields, references inside the hierarchy remapped).
        internal static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, Transform parent, bool place, Vector3 position, Quaternion rotation)
        {
            var root = Copy(src, map);
            foreach (var pair in map)
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
            var t = root._transform;
            if (parent == null)
            {
                t._localPosition = src._transform.position;
                t._localRotation = src._transform.rotation;
            }
            else t.SetParent(parent, false);
            if (place) { t.position = position; t.rotation = rotation; }
            root._name = src._name + "(Clone)";
            if (src._activeSelf) root.SetActive(true);
            return root;
        }

        static GameObject Copy(GameObject s, Dictionary<Object, Object> map)
        {
            var g = new GameObject(s._name) { tag = s.tag, _activeSelf = false };
            map[s] = g;
            map[s._transform] = g._transform;
            g._transform._localPosition = s._transform._localPosition;
            g._transform._localRotation = s._transform._localRotation;
            g._transform._localScale = s._transform._localScale;
            foreach (var c in s._components)
                if (!(c is Transform) && !c._destroyed) map[c] = g.AddRaw(c.GetType());
            foreach (var child in s._transform._children)
            {
                var cg = Copy(child._go, map);
                cg._activeSelf = child._go._activeSelf;
                cg._transform._parent = g._transform;
                g._transform._children.Add(cg._transform);
            }
            return g;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour b) ((Behaviour)to)._enabled = b._enabled;
            // Every instance field is copied here, including private and non-serialized ones.
            // Unity's Instantiate copies only serialized fields.
            for (var type = from.GetType(); type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType)
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(to, Remap(f.GetValue(from), map));
        }

        static object Remap(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o) return o != null && map.TryGetValue(o, out var m) ? m : v;
            if (v is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
            {
                var copy = (Array)a.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            if (v is IList l && v.GetType().IsGenericType && typeof(Object).IsAssignableFrom(v.GetType().GetGenericArguments()[0]))
            {
                var copy = (IList)Activator.CreateInstance(v.GetType());
                foreach (var e in l) copy.Add(Remap(e, map));
                return copy;
            }
            // Any other reference is shared with the source, such as a plain object, a list of
            // non-Object items or a serializable class instance. Unity's Instantiate gives the
            // clone its own copy of serialized data.
            return v;
        }
    }
}
