/*
 * Builds, for each column enum, a map from each member to its own name, then finds a column by
 * searching the header row for that name. It also parses separated strings into vectors.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 配置表的列名：每个列枚举对应表头里的名字，按表头找列的下标
/// </summary>
public static class CsvDictionaries
{
    public static Dictionary<DollDataEnum, string> DollDataDic = NamesOf<DollDataEnum>();
    public static Dictionary<AIDataEnum, string> AIDataDict = NamesOf<AIDataEnum>();
    public static Dictionary<HomeDataEnum, string> homeDataDict = NamesOf<HomeDataEnum>();

    // 表头与枚举同名
    private static Dictionary<T, string> NamesOf<T>()
    {
        Dictionary<T, string> dic = new Dictionary<T, string>();
        foreach (T value in Enum.GetValues(typeof(T)))
        {
            dic.Add(value, value.ToString());
        }
        return dic;
    }

    /// <summary>
    /// 列名在表头中的下标，找不到为 -1
    /// </summary>
    public static int GetIndexOfDic<T>(Dictionary<T, string> dic, T key, string[] columnHeaders)
    {
        return Array.IndexOf(columnHeaders, dic[key]);
    }

    public static Vector2 ParseStringToVector2(string str, char separator)
    {
        // For example, " 1.5,2 " with ',' is trimmed to "1.5,2" and gives (1.5, 2). float.Parse
        // uses the current culture, and any parts beyond the needed count are ignored.
        string[] values = str.Trim().Split(separator);
        return new Vector2(float.Parse(values[0]), float.Parse(values[1]));
    }

    public static Vector3 ParseStringToVector3(string str, char separator)
    {
        string[] values = str.Trim().Split(separator);
        return new Vector3(float.Parse(values[0]), float.Parse(values[1]), float.Parse(values[2]));
    }
}
