/*
 * Holds one doll's movement and behaviour tuning values and can overwrite its defaults from a
 * comma-separated table kept in Resources. The static AIDataText property loads that text asset on
 * first use and caches it. InitAIDataByName scans the table's rows for a name and copies the
 * matching row's cells into a fresh instance. DeepClone copies an instance field by field. Any
 * field the table does not supply keeps its initializer value.
 */
using UnityEngine;

public class AIData {
    /// <summary>
    /// Cached table asset. It stays null until AIDataText is first read.
    /// </summary>
    private static TextAsset aiDataText = null;
    public static TextAsset AIDataText
    {
        get
        {
            // The asset is loaded only while the cache is empty. If Resources.Load finds nothing,
            // the field stays null and the load is tried again on the next read.
            if(aiDataText == null)
            {
                aiDataText = Resources.Load<TextAsset>(ResourcePathInfo.CREATEROLE_CONFIG_PATH + "AIData");
            }
            return aiDataText;
        }
    }
    public float moveSpeed = 0.3f;
    public float angularSpeed;
    /// <summary>
    /// Each of these three pairs is read from a cell such as "1;3". The part before ';' goes to x
    /// and the part after it goes to y.
    /// </summary>
    public Vector2 idleTime = new Vector2(1f, 3f);
    public Vector2 walkTime = new Vector2(10f, 40f);
    public Vector2 restTime = new Vector2(30f,90f);
    /// <summary>
    /// The defaults of idleP, walkP and restP add up to 1.0 (0.45 + 0.45 + 0.1).
    /// </summary>
    public float idleP = 0.45f;
    public float walkP = 0.45f;
    public float restP = 0.1f;
    public float radius = 0.1f;
    public float height = 0.36f;
    public float avoidRadius = 0.3f;
    public float wanderRadius = 2f;
    public float showDollInfoDistance;
    public bool isSelect = false;
    public float restAvoidRaduis = 0.2f;

    /// <summary>
    /// 深拷贝
    /// </summary>
    /// <returns></returns>
    public AIData DeepClone()
    {
        // Every field is a float, bool or Vector2 struct, so each assignment copies a value. The
        // clone shares no state with this instance.
        return new AIData {
            moveSpeed = this.moveSpeed,
            angularSpeed = this.angularSpeed,
            idleTime = this.idleTime,
            walkTime = this.walkTime,
            restTime = this.restTime,
            idleP = this.idleP,
            walkP = this.walkP,
            restP = this.restP,
            radius = this.radius,
            height = this.height,
            avoidRadius = this.avoidRadius,
            wanderRadius = this.wanderRadius,
            showDollInfoDistance = this.showDollInfoDistance,
            isSelect = this.isSelect,
            restAvoidRaduis = this.restAvoidRaduis
        };
    }
    /// <summary>
    /// 根据名字从AIData配置表中找到AI数据
    /// </summary>
    /// <param name="aiDataName"></param>
    /// <returns></returns>
    public static AIData InitAIDataByName(string aiDataName)
    {
        // The result starts from the field defaults, so a name that matches no row returns an
        // instance with its initializer values.
        AIData aiData = new AIData();
        // Splitting on '\n' leaves a trailing '\r' on each line of a CRLF file. The Trim calls
        // below remove it before the line is split into cells.
        string[] rows = AIDataText.text.Split('\n');

        // The header row's column names are passed with an AIDataEnum key to
        // CsvDictionaries.GetIndexOfDic, which picks each value's column index.
        string[] columnsDescription = rows[0].Trim().Split(',');

        // Both row 0 and row 1 are skipped, so matching starts at row 2.
        for (int i = 2; i < rows.Length; i++)
        {
            string[] columnArr = rows[i].Trim().Split(',');
            // Column 0 holds the row's name. The comparison is exact and case-sensitive.
            if (aiDataName == columnArr[0])
            {
                aiData.moveSpeed = float.Parse(columnArr[CsvDictionaries.GetIndexOfDic(CsvDictionaries.AIDataDict, AIDataEnum.MoveSpeed, columnsDescription)]);
                aiData.angularSpeed = float.Parse(columnArr[CsvDictionaries.GetIndexOfDic(CsvDictionaries.AIDataDict, AIDataEnum.AngularSpeed, columnsDescription)]);

                string[] idleTime = columnArr[CsvDictionaries.GetIndexOfDic(CsvDictionaries.AIDataDict, AIDataEnum.IdleTime, columnsDescription)].Split(';');//Idel持续几秒
                // A cell without ';' leaves idleTime with one element, and reading idleTime[1]
                // then throws.
                aiData.idleTime =new Vector2(float.Parse(idleTime[0]), float.Parse(idleTime[1]));

                string[] walkTime = columnArr[CsvDictionaries.GetIndexOfDic(CsvDictionaries.AIDataDict, AIDataEnum.WalkTIme, columnsDescription)].Split(';');//walk持续几秒
                aiData.walkTime = new Vector2(float.Parse(walkTime[0]), float.Parse(walkTime[1]));

                string[] restTime = columnArr[CsvDictionaries.GetIndexOfDic(CsvDictionaries.AIDataDict, AIDataEnum.RestTime, columnsDescription)].Split(';');//rest持续几秒
                aiData.restTime = new Vector2(float.Parse(restTime[0]), float.Parse(restTime[1]));

                aiData.idleP = float.Parse(columnArr[CsvDictionaries.GetIndexOfDic(CsvDictionaries.AIDataDict, AIDataEnum.IdlePercent, columnsDescription)]);//timeBasedBehavior持续的几率
                aiData.walkP = float.Parse(columnArr[CsvDictionaries.GetIndexOfDic(CsvDictionaries.AIDataDict, AIDataEnum.WalkPercent, columnsDescription)]);
                aiData.restP = float.Parse(columnArr[CsvDictionaries.GetIndexOfDic(CsvDictionaries.AIDataDict, AIDataEnum.RestPercent, columnsDescription)]);

                aiData.radius = float.Parse(columnArr[CsvDictionaries.GetIndexOfDic(CsvDictionaries.AIDataDict, AIDataEnum.Radius, columnsDescription)]);
                aiData.height = float.Parse(columnArr[CsvDictionaries.GetIndexOfDic(CsvDictionaries.AIDataDict, AIDataEnum.Height, columnsDescription)]);
                aiData.avoidRadius = float.Parse(columnArr[CsvDictionaries.GetIndexOfDic(CsvDictionaries.AIDataDict, AIDataEnum.AvoidRadius, columnsDescription)]);
                aiData.wanderRadius = float.Parse(columnArr[CsvDictionaries.GetIndexOfDic(CsvDictionaries.AIDataDict, AIDataEnum.WanderRadius, columnsDescription)]);
                aiData.showDollInfoDistance = float.Parse(columnArr[CsvDictionaries.GetIndexOfDic(CsvDictionaries.AIDataDict, AIDataEnum.ShowDollInfoDistanceAR, columnsDescription)]);
                aiData.restAvoidRaduis = float.Parse(columnArr[CsvDictionaries.GetIndexOfDic(CsvDictionaries.AIDataDict, AIDataEnum.RestAvoidRadius, columnsDescription)]);
                // The loop stops at the first match, so a later row with the same name is never
                // read.
                break;
            }
        }

        // isSelect is never read from the table and keeps its default of false.
        return aiData;
    }
}
