// Stand-in for UnityEngine.MonoBehaviour: the base of the game's scripts. Awake, OnEnable, Start,
// Update, LateUpdate, OnDisable and OnDestroy are called by the engine stand-in (Engine.cs) by
// reflection; coroutines run on its frame loop.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return Engine.StartCoroutine(this, routine);
        }

        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            MethodInfo m = Engine.FindMessage(GetType(), methodName, value);
            return StartCoroutine((IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value }));
        }

        public void StopCoroutine(Coroutine routine) { Engine.StopCoroutines(this, c => c == routine); }

        public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, c => c.methodName == methodName); }

        public void StopAllCoroutines() { Engine.StopCoroutines(this, c => true); }
    }
}
