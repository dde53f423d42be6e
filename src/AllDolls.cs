/*
 * Loads every doll definition from a CSV text resource into a list of DollData and answers lookups
 * over that list. LoadDollsData splits the text into rows and takes column names from the first
 * row. It then builds one DollData per later row, reading each field at the index GetIndexOfDic
 * returns for that field and the header row. GetDollDataByName and GetFavouriteDollDatas only read
 * the resulting list, and nothing in this class changes the list after loading.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class AllDolls
{
    [SerializeField]
    private List<DollData> dolls;

    /// <summary>
    /// Passed to Resources.Load, so it is relative to a Resources folder and carries no file
    /// extension.
    /// </summary>
    private const string RES_DATA_PATH = "Config/createrole/DollsData";

    public AllDolls()
    {
        dolls = new List<DollData>();
    }

    public int Count { get { return dolls.Count; } }

    /// <summary>
    /// Builds a new instance on each call rather than refilling an existing one. It throws if the
    /// resource is missing, because dollsDataCsv is then null, and also if any numeric cell fails
    /// int.Parse.
    /// </summary>
    public static AllDolls LoadDollsData()
    {
        AllDolls allDolls = new AllDolls();

        TextAsset dollsDataCsv = Resources.Load<TextAsset>(RES_DATA_PATH);

        // Splitting on '\n' alone leaves a '\r' at the end of each line of a CRLF file; the Trim
        // calls on the header and on each row remove it.
        string[] artistBaseDatasStrs = dollsDataCsv.text.Split('\n');

        // Row 0 holds the column names that every field lookup below is resolved against.
        string[] columHeaders = artistBaseDatasStrs[0].Trim().Split(new char[] { ',' });

        // The loop starts at 2, so row 1 is never read as a doll and only rows from index 2 on
        // become entries.
        for (int i = 2; i < artistBaseDatasStrs.Length; i++)
        {
            // A blank line, such as the one after a trailing newline, gives an empty string and is
            // skipped.
            if (artistBaseDatasStrs[i] == null || artistBaseDatasStrs[i] == string.Empty)
                continue;

            string[] artistBaseDataStrs = artistBaseDatasStrs[i].Trim().Split(new char[] { ',' });

            DollData doll = new DollData();

            doll.theme = (artistBaseDataStrs[CsvDictionaries.GetIndexOfDic(CsvDictionaries.DollDataDic, DollDataEnum.Theme, columHeaders)]);
            doll.name = (artistBaseDataStrs[CsvDictionaries.GetIndexOfDic(CsvDictionaries.DollDataDic, DollDataEnum.Name, columHeaders)]);
            doll.description = (artistBaseDataStrs[CsvDictionaries.GetIndexOfDic(CsvDictionaries.DollDataDic, DollDataEnum.Description, columHeaders)]);
            doll.assetName = artistBaseDataStrs[CsvDictionaries.GetIndexOfDic(CsvDictionaries.DollDataDic, DollDataEnum.AssetName, columHeaders)];
            doll.iconAssetName = artistBaseDataStrs[CsvDictionaries.GetIndexOfDic(CsvDictionaries.DollDataDic, DollDataEnum.IconAssetName, columHeaders)];
            doll.animationData = artistBaseDataStrs[CsvDictionaries.GetIndexOfDic(CsvDictionaries.DollDataDic, DollDataEnum.AnimationItemAssetName, columHeaders)];
            // Numeric columns go through int.Parse, which throws FormatException on an empty or
            // non-integer cell and aborts the whole load.
            doll.rarity = int.Parse(artistBaseDataStrs[CsvDictionaries.GetIndexOfDic(CsvDictionaries.DollDataDic, DollDataEnum.Rarity, columHeaders)]);

            // Semicolons separate effect names inside one cell. An empty cell gives a list holding
            // one empty string, because Split keeps empty entries.
            doll.effectItemNames = artistBaseDataStrs[CsvDictionaries.GetIndexOfDic(CsvDictionaries.DollDataDic, DollDataEnum.EffectItemNames, columHeaders)]
                .Split(new char[] { ';' })
                .ToList<string>();

            doll.totalHatchTimeInSecond = int.Parse(artistBaseDataStrs[CsvDictionaries.GetIndexOfDic(CsvDictionaries.DollDataDic, DollDataEnum.TotalHatchTimeInSecond, columHeaders)]);
            doll.level = int.Parse(artistBaseDataStrs[CsvDictionaries.GetIndexOfDic(CsvDictionaries.DollDataDic, DollDataEnum.Level, columHeaders)]);
            doll.growthValue = int.Parse(artistBaseDataStrs[CsvDictionaries.GetIndexOfDic(CsvDictionaries.DollDataDic, DollDataEnum.GrowthValue, columHeaders)]);
            doll.charmValue = int.Parse(artistBaseDataStrs[CsvDictionaries.GetIndexOfDic(CsvDictionaries.DollDataDic, DollDataEnum.CharmValue, columHeaders)]);
            doll.recycleValue = int.Parse(artistBaseDataStrs[CsvDictionaries.GetIndexOfDic(CsvDictionaries.DollDataDic, DollDataEnum.RecycleValue, columHeaders)]);

            // Vector cells also use ';' between their components, since ',' already separates the
            // columns.
            doll.boxColliderSize = CsvDictionaries.ParseStringToVector3(
                 artistBaseDataStrs[CsvDictionaries.GetIndexOfDic(CsvDictionaries.DollDataDic, DollDataEnum.BoxColliderSize, columHeaders)],
            ';');

            doll.boxColliderCenter = CsvDictionaries.ParseStringToVector3(
                artistBaseDataStrs[CsvDictionaries.GetIndexOfDic(CsvDictionaries.DollDataDic, DollDataEnum.BoxColliderCenter, columHeaders)],
                ';');

            doll.layerName = (artistBaseDataStrs[CsvDictionaries.GetIndexOfDic(CsvDictionaries.DollDataDic, DollDataEnum.LayerName, columHeaders)]);

            doll.soundDatas = new List<SoundData>();
            string[] soundsStr = artistBaseDataStrs[CsvDictionaries.GetIndexOfDic(CsvDictionaries.DollDataDic, DollDataEnum.SoundDataNames, columHeaders)].Split(new char[] { ';' });
            doll.restBoxColliderSize = CsvDictionaries.ParseStringToVector3(
                artistBaseDataStrs[CsvDictionaries.GetIndexOfDic(CsvDictionaries.DollDataDic, DollDataEnum.RestBoxColliderSize, columHeaders)],
                ';');

            doll.restBoxColliderCenter = CsvDictionaries.ParseStringToVector3(
               artistBaseDataStrs[CsvDictionaries.GetIndexOfDic(CsvDictionaries.DollDataDic, DollDataEnum.RestBoxColliderCenter, columHeaders)],
               ';');

            // Empty names are dropped, so a cell like "a;;b" or one with a trailing ';' adds only
            // the named sounds. Each remaining name goes through SoundData.InitSoundDataByName.
            for (int j = 0; j < soundsStr.Length; j++)
            {
                if (soundsStr[j] != null && soundsStr[j] != string.Empty)
                {
                    doll.soundDatas.Add(SoundData.InitSoundDataByName(soundsStr[j]));
                }
            }

            // Every doll gets the same two fixed skill entries, whatever its row holds; no column
            // feeds them.
            doll.dollSkillList = new List<DollSkillData>();
            DollSkillData skillData = new DollSkillData();
            skillData.title = "技能1";
            skillData.skillInfo = "这是技能1的描述";
            skillData.iconPath = "Prefabs/Icon/Skill_cangshu_001";
            doll.dollSkillList.Add(skillData);

            DollSkillData skillData2 = new DollSkillData();
            skillData2.title = "技能2";
            skillData2.skillInfo = "这是技能2的描述";
            skillData2.iconPath = "Prefabs/Icon/Skill_cangshu_002";
            doll.dollSkillList.Add(skillData2);


            doll.aiData = AIData.InitAIDataByName(artistBaseDataStrs[CsvDictionaries.GetIndexOfDic(CsvDictionaries.DollDataDic, DollDataEnum.AIDataName, columHeaders)]);

            allDolls.dolls.Add(doll);
        }

        return allDolls;
    }


    /// <summary>
    /// Returns the first doll whose name matches exactly and case-sensitively, or logs a warning
    /// and returns null. Callers get the shared loaded instance, not a copy.
    /// </summary>
    public DollData GetDollDataByName(string name)
    {
        DollData data = dolls.Find(x => x.name == name);
        if (data == null)
        {
            Debug.LogWarningFormat("获取娃娃信息失败，传入名称为：{0}", name);
        }

        return data;
    }

    /// <summary>
    /// Wraps each doll in a new FavouriteDollData that points at the same DollData object. isLiked
    /// and weight keep their defaults, false and 0, for the caller to set.
    /// </summary>
    public List<FavouriteDollData> GetFavouriteDollDatas()
    {
        List<FavouriteDollData> ret = new List<FavouriteDollData>();
        for (int i = 0; i < dolls.Count; i++)
        {
            FavouriteDollData data = new FavouriteDollData();
            data.dollData = dolls[i];
            ret.Add(data);
        }

        return ret;
    }

}
