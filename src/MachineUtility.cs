/*
 * Holds a claw machine's layout values, draws them as scene-view gizmos, and can fill them from a
 * text table whose rows come in a fixed order. OnDrawGizmos uses the raw field values as world
 * coordinates, because the gizmo matrix is left at identity and this object's transform is
 * ignored. LoadData overwrites every field from the table. Gizmos show inspector values until
 * LoadData runs.
 */
using System.Globalization;
using UnityEngine;

public class MachineUtility : MonoBehaviour {

    public Vector3 startEndPos;
    /// <summary>
    /// Defaults to a 1 × 1 area.
    /// </summary>
    public Vector2 moveRange = Vector2.one;
    public Vector2 originPos;
    public Vector3 spawnPos;
    public float originLength;
    public float extensibleLength;
    public Vector3 shrinkPos;
    public Vector3 enlargePos;

    void OnDrawGizmos()
    {

        Gizmos.color = Color.red;

        Gizmos.DrawSphere(startEndPos, 0.02f);

        Gizmos.color = Color.green;
        // Draws a flat box 0.001 thick, centred on startEndPos, moveRange.x wide along x and
        // moveRange.y deep along z.
        Gizmos.DrawWireCube(startEndPos, new Vector3(moveRange.x, 0.001f, moveRange.y));

        Gizmos.color = Color.green;
        // The green segment runs originLength straight down, and the blue one continues
        // extensibleLength further. For example, 0.2 and 0.1 end the two segments 0.2 and 0.3
        // below startEndPos.
        Gizmos.DrawLine(startEndPos, startEndPos - new Vector3(0, originLength, 0));

        Gizmos.color = Color.blue;
        Gizmos.DrawLine(startEndPos - new Vector3(0, originLength, 0), startEndPos - new Vector3(0, originLength + extensibleLength, 0));

        Gizmos.color = Color.green;
        // The Vector2 originPos is placed on x and z at startEndPos's height.
        Gizmos.DrawSphere(new Vector3(originPos.x, startEndPos.y, originPos.y), 0.02f);

        Gizmos.color = Color.yellow;
        Gizmos.DrawSphere(new Vector3(spawnPos.x, spawnPos.y, spawnPos.z), 0.02f);

        Gizmos.color = Color.blue;
        Gizmos.DrawSphere(new Vector3(shrinkPos.x, shrinkPos.y, shrinkPos.z), 0.02f);

        Gizmos.color = Color.cyan;
        Gizmos.DrawSphere(new Vector3(enlargePos.x, enlargePos.y, enlargePos.z), 0.02f);

    }

    public void LoadData()
    {
        // If the asset is missing, the cast yields null and reading .text below throws.
        TextAsset machineNormalData = Resources.Load("Config/createrole/MachineNormalData") as TextAsset;

        // Each row is read as "label,value". Column 0 is ignored, and the value's parts are
        // separated by '|'. Rows 0 to 7 must appear in the order of the assignments below.
        string[] dataArr = machineNormalData.text.Split('\n');

        string[] startEndPosStrArr = dataArr[0].Split(',')[1].Split('|');
        string[] moveRangeStrArr = dataArr[1].Split(',')[1].Split('|');
        string[] originPosStrArr = dataArr[2].Split(',')[1].Split('|');
        string[] spawnPosStrArr = dataArr[3].Split(',')[1].Split('|');
        // Only the first '|' part of each length row is used.
        string[] originLengthStr = dataArr[4].Split(',')[1].Split('|');
        string[] extensibledLengthStr = dataArr[5].Split(',')[1].Split('|');
        string[] shrinkPosStrArr = dataArr[6].Split(',')[1].Split('|');
        string[] enlargePosStrArr = dataArr[7].Split(',')[1].Split('|');

        // The table is written with '.' decimals, so it is read in the invariant culture, not the
        // system's, whose decimal mark may be ','.
        startEndPos = new Vector3(float.Parse(startEndPosStrArr[0], CultureInfo.InvariantCulture), float.Parse(startEndPosStrArr[1], CultureInfo.InvariantCulture), float.Parse(startEndPosStrArr[2], CultureInfo.InvariantCulture));
        moveRange = new Vector2(float.Parse(moveRangeStrArr[0], CultureInfo.InvariantCulture), float.Parse(moveRangeStrArr[1], CultureInfo.InvariantCulture));
        originPos = new Vector2(float.Parse(originPosStrArr[0], CultureInfo.InvariantCulture), float.Parse(originPosStrArr[1], CultureInfo.InvariantCulture));
        spawnPos = new Vector3(float.Parse(spawnPosStrArr[0], CultureInfo.InvariantCulture), float.Parse(spawnPosStrArr[1], CultureInfo.InvariantCulture), float.Parse(spawnPosStrArr[2], CultureInfo.InvariantCulture));
        originLength = float.Parse(originLengthStr[0], CultureInfo.InvariantCulture);
        extensibleLength = float.Parse(extensibledLengthStr[0], CultureInfo.InvariantCulture);
        shrinkPos = new Vector3(float.Parse(shrinkPosStrArr[0], CultureInfo.InvariantCulture), float.Parse(shrinkPosStrArr[1], CultureInfo.InvariantCulture), float.Parse(shrinkPosStrArr[2], CultureInfo.InvariantCulture));
        enlargePos = new Vector3(float.Parse(enlargePosStrArr[0], CultureInfo.InvariantCulture), float.Parse(enlargePosStrArr[1], CultureInfo.InvariantCulture), float.Parse(enlargePosStrArr[2], CultureInfo.InvariantCulture));
    }
}
