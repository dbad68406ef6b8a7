// Stand-in for the Unity engine (UnityEngine.Component, Behaviour): what is attached to a GameObject.

namespace UnityEngine
{
    public abstract class Component : Object
    {
        internal GameObject _go;

        public GameObject gameObject { get { return _go; } }

        public Transform transform { get { return _go._transform; } }

        public string tag { get { return _go.tag; } set { _go.tag = value; } }

        public T GetComponent<T>() { return _go.GetComponent<T>(); }

        public T[] GetComponents<T>() { return _go.GetComponents<T>(); }
    }

    public abstract class Behaviour : Component
    {
        internal bool _enabled = true, _awoken, _enableCalled, _started;

        // Toggling fires OnEnable/OnDisable once the behaviour is awake on an active object.
        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (!_awoken || _destroyed || !_go.activeInHierarchy) return;
                if (value) EngineLoop.Activate(this); else EngineLoop.Disable(this);
            }
        }

        public bool isActiveAndEnabled { get { return _enabled && !_destroyed && _go.activeInHierarchy; } }
    }
}
