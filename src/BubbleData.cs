/*
 * Loads the bubble prefab name and its texture names from a text resource.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 泡泡数据类
/// </summary>
public class BubbleData
{
    private static readonly string BUBBLE_CONFIG_NAME = "BubbleData";
    /// <summary>
    /// 泡泡预制体的名字
    /// </summary>
    public string assetName;
    /// <summary>
    /// 泡泡图片资源的名字
    /// </summary>
    public List<string> textureAseetNames = new List<string>();

    public static BubbleData LoadBubbleData()
    {
        BubbleData bubbleData = new BubbleData();
        TextAsset data = Resources.Load<TextAsset>(ResourcePathInfo.CREATEROLE_CONFIG_PATH + BUBBLE_CONFIG_NAME);
        // Only the second line is read. Its first comma field is the asset name and its second a
        // semicolon list; "Bubble,a;b" gives asset "Bubble" and textures [a, b].
        string[] bubbleInfos = data.text.Split('\n');

        // Trim drops a trailing carriage return left by splitting on '\n'.
        string[] bubbleInfoValues = bubbleInfos[1].Trim().Split(',');
        bubbleData.assetName = bubbleInfoValues[0];
        bubbleData.textureAseetNames = bubbleInfoValues[1].Split(';').ToList();
        return bubbleData;
    }
}
