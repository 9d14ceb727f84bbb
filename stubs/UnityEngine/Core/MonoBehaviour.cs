// Stand-in for Unity's UnityEngine.MonoBehaviour: the scripts' base, with coroutines and Invoke.
using System;
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        public bool useGUILayout = true;

        public static void print(object message) { Debug.Log(message); }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return Coroutines.Start(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            var method = Host.FindMethod(GetType(), methodName, value == null ? 0 : 1);
            if (method == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            var routine = (IEnumerator)method.Invoke(this, value == null ? null : new[] { value });
            if (!gameObject.activeInHierarchy) return StartCoroutine(routine);
            return Coroutines.Start(this, routine, methodName);
        }

        public void StopCoroutine(IEnumerator routine) { if (routine != null) Coroutines.Stop(this, c => c.root == routine); }
        public void StopCoroutine(Coroutine routine) { if (routine != null) Coroutines.Stop(this, c => c == routine); }
        public void StopCoroutine(string methodName) { Coroutines.Stop(this, c => c.methodName == methodName); }
        public void StopAllCoroutines() { Coroutines.Stop(this, c => true); }

        public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, -1f); }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            StartCoroutine(Invoker(methodName, time, repeatRate));
        }

        private IEnumerator Invoker(string methodName, float time, float repeatRate)
        {
            var coroutine = Coroutines.Current;
            if (coroutine != null) coroutine.methodName = "Invoke:" + methodName;
            if (time > 0f) yield return new WaitForSeconds(time);
            do
            {
                Host.Invoke(this, methodName, null);
                if (repeatRate < 0f) yield break;
                yield return new WaitForSeconds(repeatRate);
            } while (true);
        }

        public bool IsInvoking(string methodName) { return Coroutines.Any(this, c => c.methodName == "Invoke:" + methodName); }
        public void CancelInvoke(string methodName) { Coroutines.Stop(this, c => c.methodName == "Invoke:" + methodName); }
        public void CancelInvoke() { Coroutines.Stop(this, c => c.methodName != null && c.methodName.StartsWith("Invoke:")); }
    }
}
