/*
 * A parameterless delegate that returns an IEnumerator, the shape of a coroutine method.
 */
using System.Collections;

public delegate IEnumerator CoroutineMethod();
