/*
 * Spawns prefab effects on a schedule measured from this manager's first Update. Each frame
 * advances one shared clock, and each entry whose startTime has been reached is spawned and then
 * removed, so it spawns only once. The loop runs backwards so that RemoveAt keeps the remaining
 * indices valid.
 */
using System.Collections.Generic;
using UnityEngine;

public class TimeBasedEffectManager : MonoBehaviour
{
    public List<TimeBasedEffectData> effectsData;

    private float elapsedTime;

    private void Update()
    {
        if (effectsData.Count == 0) return;

        elapsedTime += Time.deltaTime;

        for (int i = effectsData.Count - 1; i >= 0; i--)
        {
            if (elapsedTime >= effectsData[i].startTime)
            {
                ArrangeEffect(effectsData[i]);

                effectsData.RemoveAt(i);
            }
        }
    }

    public void ArrangeEffect(TimeBasedEffectData data)
    {
        // The prefab is loaded from Resources under Prefabs/Effect, by assetName.
        var effectObj = Instantiate(Resources.Load("Prefabs/Effect/" + data.assetName)) as GameObject;

        var effectBeh = effectObj.AddComponent<TimeBasedEffectBehaviour>();
        effectBeh.lifeTime = data.lifeTime;

        // Only an empty parentPath parents the effect to this manager. Otherwise it stays
        // unparented, and the local position and rotation below act as world values.
        if (data.parentPath == string.Empty)
        {
            effectObj.transform.SetParent(transform);
        }

        effectObj.transform.localPosition = data.startPos;
        effectObj.transform.localRotation = Quaternion.Euler(data.startRotEuler);
    }
}
