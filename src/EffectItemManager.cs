/*
 * Spawns effect prefabs for a doll from a shared CSV config and toggles them by Animator state.
 * The config text is loaded from Resources once and cached in a static field shared by every
 * instance. Rows from the third line on are read, and a row is matched by effect name (column 0)
 * or object name (column 1). InitGo loads the prefab named in column 2 and parents it to the child
 * path in column 3, or to this object if that column is empty. It places the prefab at the x;y;z
 * in column 4 and registers it for state toggling only if column 5 lists animation names.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
/// <summary>
/// 特效可节点管理类
/// 该类根据配置表实例化特效，如光环等
/// </summary>
public class EffectItemManager : MonoBehaviour
{

    [SerializeField]
    private static readonly string effectConfigResPath = ResourcePathInfo.CREATEROLE_CONFIG_PATH + "EffectsData";

    private static TextAsset effectItemText;

    private List<AnimationEffect> animationEffects = new List<AnimationEffect>();

    private static TextAsset EffectItemText
    {
        get
        {
            if (effectItemText == null)
            {
                // Loaded only while the cache is null, so later calls reuse the same text.
                effectItemText = Resources.Load<TextAsset>(effectConfigResPath);
            }
            return effectItemText;
        }
    }
    public void InitEffectGoByEffectName(List<string> effectNames, bool active)
    {
        string[] datas = EffectItemText.text.Split('\n');
        // The first two lines are skipped, and a matched row needs at least six columns.
        for (int i = 2; i < datas.Length; i++)
        {
            string data = datas[i];
            string[] columns = data.Trim().Split(',');
            if (effectNames.Contains(columns[0]))
            {
                InitGo(columns, active);
            }
        }
    }
    public void InitEffectGoByObjectName(string objectName, bool active)
    {
        string[] datas = EffectItemText.text.Split('\n');
        for (int i = 2; i < datas.Length; i++)
        {
            string data = datas[i];
            string[] columns = data.Trim().Split(',');
            if (columns.Length <= 1)
                continue;
            if (objectName == columns[1])
            {
                InitGo(columns, active);
            }
        }
    }

    /// <summary>
    /// These toggles reach only effects with animation names; the rest keep the active state set
    /// when spawned.
    /// </summary>
    public void EnableAllEffectItems()
    {
        for (int i = 0; i < animationEffects.Count; i++)
        {
            animationEffects[i].gameObject.SetActive(true);
        }
    }
    public void DiableAllEffectItems()
    {
        for (int i = 0; i < animationEffects.Count; i++)
        {
            animationEffects[i].gameObject.SetActive(false);
        }
    }

    public void EnableEffectItemsByAnimatorStateInfo(AnimatorStateInfo stateInfo)
    {
        for (int i = 0; i < animationEffects.Count; i++)
        {
            if (animationEffects[i].HasStateName(stateInfo))
                animationEffects[i].gameObject.SetActive(true);
        }
    }
    public void DisableEffectItemsByAnimatorStateInfo(AnimatorStateInfo stateInfo)
    {
        for (int i = 0; i < animationEffects.Count; i++)
        {
            if (animationEffects[i].HasStateName(stateInfo))
                animationEffects[i].gameObject.SetActive(false);
        }
    }

    private void InitGo(string[] columns, bool active)
    {
        GameObject go = GameObject.Instantiate(Resources.Load<GameObject>(columns[2]));
        if (columns[3] == string.Empty || columns[3] == null)
            go.transform.SetParent(transform);
        else
        {
            go.transform.SetParent(transform.Find(columns[3]));
        }
        if (columns[4] == string.Empty || columns[4] == null)
            go.transform.localPosition = Vector3.zero;
        else
        {
            string[] position = columns[4].Trim().Split(';');
            go.transform.localPosition = new Vector3(float.Parse(position[0]), float.Parse(position[1]), float.Parse(position[2]));
        }
        // Scale and rotation are reset so the prefab takes its parent's frame whatever it was
        // saved with.
        go.transform.localScale = Vector3.one;
        go.transform.localRotation = Quaternion.identity;
        if (columns[5] != null && columns[5] != string.Empty)
        {
            AnimationEffect animationEffect = go.AddComponent<AnimationEffect>();
            animationEffect.animationNames = columns[5].Split(';').ToList();
            animationEffects.Add(animationEffect);
        }
        go.SetActive(active);
    }


}
