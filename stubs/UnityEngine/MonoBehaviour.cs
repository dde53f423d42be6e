// Stand-in for Unity's MonoBehaviour: a script component whose messages (Awake, Start, Update...) the engine calls.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return Coroutines.Start(this, routine); }
        public void StopCoroutine(Coroutine routine) { Coroutines.Stop(routine); }
        public static void print(object message) { Debug.Log(message); }
    }
}
