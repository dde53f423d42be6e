using System.Collections;

public delegate IEnumerator CoroutineMethod02(float time);
