// Stand-in for UnityEngine.MonoBehaviour: coroutines, Invoke by method name, print.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Coroutines.Start(this, routine, null);
        }

        public void StopCoroutine(Coroutine routine)
        {
            Coroutines.Stop(this, c => c == routine);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            Coroutines.Stop(this, c => c.mRoutine == routine);
        }

        public void StopAllCoroutines()
        {
            Coroutines.Stop(this, c => true);
        }

        public void Invoke(string methodName, float time)
        {
            Invokes.Add(this, methodName, time, -1f);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Invokes.Add(this, methodName, time, repeatRate);
        }

        public void CancelInvoke()
        {
            Invokes.Cancel(this, null);
        }

        public void CancelInvoke(string methodName)
        {
            Invokes.Cancel(this, methodName);
        }

        public static void print(object message)
        {
            // Each failed lookup logs an error in Unity's Debug.LogError format, but a name that
            // matches no method is skipped without any message here, while Unity logs an error
            // that the method couldn't be called.
            Debug.Log(message);
        }
    }
}
