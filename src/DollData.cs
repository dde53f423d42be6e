/*
 * Holds one doll's definition and per-instance state, plus DollSkillData for its skill entries.
 * Instances come from CSV loading with defaults of level 1 and isNew true. CopySelf makes the
 * per-player copies that the inventories keep, so changing isNew or level on one copy leaves the
 * loaded definition unchanged.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System;

[Serializable]

public class DollData
{
    public string theme;
    public string name;
    public string description;
    public string assetName;
    public string iconAssetName;
    public string animationData;

    public int rarity;
    public int level = 1;
    public int totalHatchTimeInSecond;

    public int growthValue;
    public int charmValue;
    public int recycleValue;

    public bool isNew = true;

    public GameObject dollObj;
    public List<DollSkillData> dollSkillList;
    public List<string> effectItemNames;
    public List<SoundData> soundDatas;
    public AIData aiData;

    public Vector3 boxColliderCenter;
    public Vector3 boxColliderSize;
    public string layerName;

    public Vector3 restBoxColliderCenter;
    public Vector3 restBoxColliderSize;

    /// <summary>
    /// Only these two lists are created here; soundDatas and aiData stay null until assigned, so
    /// CopySelf and InitSoundDatas need them set first.
    /// </summary>
    public DollData()
    {
        effectItemNames = new List<string>();
        dollSkillList = new List<DollSkillData>();
    }

    /// <summary>
    /// Strings, numbers and vectors copy by value, and skills and sounds are rebuilt element by
    /// element through DeepClone. effectItemNames and dollObj are assigned by reference and stay
    /// shared with the original.
    /// </summary>
    public DollData CopySelf()
    {
        return new DollData()
        {
            theme = theme,
            name = name,
            description = description,
            assetName = assetName,
            iconAssetName = iconAssetName,
            animationData = animationData,
            rarity = rarity,
            totalHatchTimeInSecond = totalHatchTimeInSecond,
            effectItemNames = effectItemNames,
            level = level,
            growthValue = growthValue,
            charmValue = charmValue,
            recycleValue = recycleValue,
            isNew = isNew,
            dollObj = dollObj,
            dollSkillList = dollSkillList
                .Select((skill) => skill.DeepClone())
                .ToList(),
            soundDatas = soundDatas.Select(x => x.DeepClone()).ToList(),
            aiData = aiData.DeepClone(),
            boxColliderCenter = boxColliderCenter,
            boxColliderSize = boxColliderSize,
            layerName = layerName,
            restBoxColliderCenter = restBoxColliderCenter,
            restBoxColliderSize = restBoxColliderSize,
        };
    }

    /// <summary>
    /// Replaces each stored sound in place with what SoundData.InitSoundDataByName returns for its
    /// soundName.
    /// </summary>
    public void InitSoundDatas()
    {
        for (int i = 0; i < soundDatas.Count; i++)
        {
            soundDatas[i] = SoundData.InitSoundDataByName(soundDatas[i].soundName);
        }
    }
}

public class DollSkillData
{
    public string title;
    public string skillInfo;
    public string iconPath;
    public int skillLevel;

    public DollSkillData()
    {
    }

    /// <summary>
    /// Copies all four fields into a new object; every field is a string or an int, so the clone
    /// shares nothing mutable.
    /// </summary>
    public DollSkillData DeepClone()
    {
        return new DollSkillData()
        {
            title = title,
            skillInfo = skillInfo,
            iconPath = iconPath,
            skillLevel = skillLevel,
        };
    }
}
