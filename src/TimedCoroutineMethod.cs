/*
 * Delegate type for coroutine methods that take a float time.
 */
using System.Collections;

public delegate IEnumerator TimedCoroutineMethod(float time);
