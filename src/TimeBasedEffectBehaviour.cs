/*
 * Destroys its GameObject once lifeTime seconds of scaled frame time have passed.
 */
using UnityEngine;

public class TimeBasedEffectBehaviour : MonoBehaviour
{
    public float lifeTime;

    private float elapsedTime;

    private void Awake()
    {
        elapsedTime = 0;
    }

    private void Update()
    {
        elapsedTime += Time.deltaTime;

        if (elapsedTime >= lifeTime)
        {
            Destroy(gameObject);
        }
    }
}
