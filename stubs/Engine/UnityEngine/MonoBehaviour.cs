// Stand-in for the Unity engine (UnityEngine.MonoBehaviour, Coroutine and yield instructions): coroutines run by EngineLoop.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public abstract class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> _coroutines = new List<Coroutine>();

        // Runs the routine to its first yield at once, like Unity; an inactive object cannot start one.
        public Coroutine StartCoroutine(IEnumerator routine) { return Begin(routine, null); }

        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            var m = EngineLoop.FindMethod(GetType(), methodName, value);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            var routine = m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value }) as IEnumerator;
            return Begin(routine, methodName);
        }

        Coroutine Begin(IEnumerator routine, string methodName)
        {
            if (routine == null) throw new System.NullReferenceException("routine is null");
            if (_destroyed || !_go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { _owner = this, _root = routine, _methodName = methodName };
            co._stack.Push(routine);
            _coroutines.Add(co);
            EngineLoop._routines.Add(co);
            EngineLoop.Step(co);
            return co;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (var co in _coroutines.ToArray()) if (co._root == routine) co.Stop();
        }

        public void StopCoroutine(string methodName)
        {
            foreach (var co in _coroutines.ToArray()) if (co._methodName == methodName) co.Stop();
        }

        public void StopAllCoroutines()
        {
            foreach (var co in _coroutines.ToArray()) co.Stop();
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour _owner;
        internal IEnumerator _root;
        internal string _methodName;
        internal readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        internal object _wait;
        internal int _waitFrame;
        internal double _until;
        internal bool _done;

        internal Coroutine() { }

        internal void Stop()
        {
            _done = true;
            _owner._coroutines.Remove(this);
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float _seconds;
        public WaitForSeconds(float seconds) { _seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    // Yielded as a nested routine: it is waited on while keepWaiting is true.
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }
}
