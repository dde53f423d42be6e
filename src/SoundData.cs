/*
 * Reads sound settings from a comma-separated text asset that is loaded from Resources once and
 * cached in a static field. InitSoundDataByName scans rows for a first column equal to the name
 * and fills a new instance from that row. DeepClone copies an instance with its own list of
 * animation names.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class SoundData
{
    private static TextAsset soundDataText = null;
    public static TextAsset SoundDataText
    {
        get
        {
            if (soundDataText == null)
            {
                soundDataText = Resources.Load<TextAsset>(ResourcePathInfo.CREATEROLE_CONFIG_PATH + "SoundData");
            }
            return soundDataText;
        }
    }
    public string soundName;
    public string eventName;
    public List<string> animationNames;
    public bool isStart;
    public static SoundData InitSoundDataByName(string soundName)
    {
        SoundData data = new SoundData();
        var dataLineArr = SoundDataText.text.Split('\n');
        // The scan starts at index 2, so the first two lines are never matched. A name with no
        // matching row returns an instance with null strings and isStart false.
        for (int i = 2; i < dataLineArr.Length; ++i)
        {
            // The row "a,b,x;y,TRUE" yields event b, animations [x, y] and isStart true.
            string[] columns = dataLineArr[i].Split(',');
            if (columns[0] == soundName)
            {
                data.soundName = columns[0];
                data.eventName = columns[1];
                data.animationNames = columns[2].Trim().Split(';').ToList();
                // Lines are split on '\n' only, so a trailing '\r' would stay on this last column;
                // trimming removes it. The match is case-sensitive, and only exactly "TRUE"
                // counts.
                data.isStart = (columns[3].Trim() == "TRUE") ? true : false;
                break;
            }
        }
        return data;
    }

    /// <summary>
    /// Data of a name that matched no row (no animation names) clones with an empty list.
    /// </summary>
    public SoundData DeepClone()
    {
        SoundData copyData = new SoundData();

        copyData.soundName = soundName;
        copyData.eventName = eventName;
        copyData.isStart = isStart;

        copyData.animationNames = new List<string>();
        if (animationNames != null)
        {
            for (int i = 0; i < animationNames.Count; ++i)
            {
                copyData.animationNames.Add(animationNames[i]);
            }
        }

        return copyData;
    }
}
