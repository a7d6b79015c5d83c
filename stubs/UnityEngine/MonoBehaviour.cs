// Stand-in for Unity's MonoBehaviour: scripts with messages, invokes by name and coroutines.
using System;
using System.Collections;

namespace UnityEngine
{
    /// <summary>Base of every script; the engine loop calls its messages by name.</summary>
    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started, live;

        public void Invoke(string methodName, float time) => EngineLoop.AddInvoke(this, methodName, time, 0f);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => EngineLoop.AddInvoke(this, methodName, time, repeatRate);
        public void CancelInvoke() => EngineLoop.invokes.RemoveAll(i => ReferenceEquals(i.owner, this));
        public void CancelInvoke(string methodName) => EngineLoop.invokes.RemoveAll(i => ReferenceEquals(i.owner, this) && i.name == methodName);
        public bool IsInvoking(string methodName) => EngineLoop.invokes.Exists(i => ReferenceEquals(i.owner, this) && i.name == methodName);

        /// <summary>Runs the routine at once up to its first yield; null when the object is inactive, as in Unity.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!owner.activeInHierarchy)
            {
                EngineLoop.Report("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = this, routine = routine };
            EngineLoop.coroutines.Add(c);
            EngineLoop.Advance(c);
            return c;
        }

        public Coroutine StartCoroutine(string methodName)
        {
            var m = EngineLoop.Find(GetType(), methodName);
            if (m == null)
            {
                EngineLoop.Report("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return StartCoroutine((IEnumerator)m.Invoke(this, null));
        }

        /// <summary>Stops the coroutine running this very enumerator; a fresh enumerator stops nothing.</summary>
        public void StopCoroutine(IEnumerator routine)
        {
            foreach (var c in EngineLoop.coroutines)
                if (ReferenceEquals(c.owner, this) && ReferenceEquals(c.routine, routine)) c.done = true;
        }

        public void StopAllCoroutines() => EngineLoop.StopCoroutines(this);
    }
}
