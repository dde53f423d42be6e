/*
 * Draws editor gizmos for the assigned MachineData: the claw's start point, its move area as a
 * rectangle or a circle, the rope's initial and extensible lengths, and the drop, spawn and
 * pick-up points. Nothing is drawn while machineData is unset.
 */
using UnityEngine;

public class MachineDataGizmos : MonoBehaviour {

    /// <summary>
    /// 娃娃池的配置信息
    /// </summary>
    public MachineData machineData;
    private void OnDrawGizmos()
    {
        if (machineData == null)
        {
            return;
        }
        /// <summary>
        /// 爪子起始点
        /// </summary>
        Gizmos.color = Color.red;
        Gizmos.DrawSphere(machineData.startEndPos, 0.02f);
        Gizmos.color = Color.green;

        //设置爪子移动区域
        switch (machineData.rangeType) {
            case RangeType.Rectangle:
                {
                    // The rectangle is centred on the start point, uses the move range as its x
                    // and z sizes and is flattened to a thin slab.
                    Gizmos.DrawWireCube(machineData.startEndPos, new Vector3(machineData.moveRange.x, 0.001f, machineData.moveRange.y));
                    break;
                }
            case RangeType.Circle:
                {
                    // The circle is drawn in this object's local space, and the old gizmo matrix
                    // is restored afterwards; the other shapes use world coordinates.
                    Matrix4x4 oldMatrix = Gizmos.matrix;
                    Gizmos.matrix = transform.localToWorldMatrix;
                    Vector3 previousPos = machineData.startEndPos;
                    Vector3 startPos = machineData.startEndPos;
                    // Steps of 0.01 rad give 629 points. The first point only starts the line, and
                    // the line after the loop joins the last point back to the first.
                    for (float i = 0; i < 2 * Mathf.PI; i += 0.01f)
                    {
                        float x = machineData.radius * Mathf.Cos(i);
                        float z = machineData.radius * Mathf.Sin(i);
                        // The circle is centred on the local origin and takes only its height from
                        // the start point.
                        Vector3 endPos = new Vector3(x, machineData.startEndPos.y, z);
                        if (i == 0)
                        {
                            startPos = endPos;
                        }
                        else
                        {
                            Gizmos.DrawLine(previousPos, endPos);
                        }
                        previousPos = endPos;
                    }
                    Gizmos.DrawLine(startPos, previousPos);
                    Gizmos.matrix = oldMatrix;
                    break;
                }
        }
     
        Gizmos.color = Color.green;

        /// <summary>
        /// 绳子的初始长度与最大拉伸长度示意
        /// </summary>
        Gizmos.DrawLine(machineData.startEndPos, machineData.startEndPos - new Vector3(0, machineData.ropeInitialLength, 0));
        Gizmos.color = Color.blue;
        // The blue segment continues below the green one by the extensible length, so together
        // they show the rope's full reach.
        Gizmos.DrawLine(machineData.startEndPos - new Vector3(0, machineData.ropeInitialLength, 0), machineData.startEndPos - new Vector3(0, machineData.ropeInitialLength+machineData.ropeExtensibleLength, 0));


        /// <summary>
        /// 设置爪子释放娃娃的位置
        /// </summary>
        Gizmos.color = Color.green;
        // dropDollPos is read as an x/z pair and drawn at the start point's height.
        Gizmos.DrawSphere(new Vector3(machineData.dropDollPos.x, machineData.startEndPos.y, machineData.dropDollPos.y),0.02f);

        /// <summary>
        /// 设置娃娃在机器中的放置位置
        /// </summary>
        Gizmos.color = Color.yellow;
        Gizmos.DrawSphere(new Vector3(machineData.spawnPos.x, machineData.spawnPos.y,machineData.spawnPos.z), 0.02f);


        /// <summary>
        /// 捡起娃娃时的位置
        /// </summary>
        Gizmos.color = Color.blue;
        Gizmos.DrawSphere(new Vector3(machineData.getDollPos.x, machineData.getDollPos.y, machineData.getDollPos.z), 0.02f);


    }

}
