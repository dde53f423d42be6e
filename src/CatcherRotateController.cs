using System.Collections.Generic;
using UnityEngine;

public class CatcherRotateController : MonoBehaviour
{
    [SerializeField]
    private List<Vector3> targetDirections = new List<Vector3> { new Vector3(1,0,0.52f), new Vector3(-1,0,-120), new Vector3(-1, 0, 0.52f) };

    [SerializeField]
    private float targetLength;

    [SerializeField]
    private float rotateSpeed = 60;

    public bool IsRotating { get; private set; }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        for (int i = 0; i < targetDirections.Count; i++)
        {
            Gizmos.DrawLine(transform.position, transform.TransformPoint(targetDirections[i].normalized * targetLength));
        }
    }

    void Start()
    {
        // Set here, not where the field is declared: the component can be built before the game
        // manager exists (in the editor, or as a scene loads), and a serialized value would
        // replace one set there.
        targetLength = Constants.CATCHER_RADIUS - GameManager.instance.CurrentMachineData.radius;
    }

    void Update()
    {
        // Cleared every frame so it holds only while a probe touches.
        IsRotating = false;
        for (int i = 0; i < targetDirections.Count; i++)
        {
            // Directions are local, so each probe end turns and scales with the catcher. Only the
            // machine layer counts as a hit.
            if (Physics.Linecast(transform.position, transform.TransformPoint(targetDirections[i].normalized * targetLength), 1 << LayerInfo.MACHINE_LAYER))
            {
                // Always a positive yaw of rotateSpeed degrees per second.
                transform.Rotate(0, rotateSpeed * Time.deltaTime, 0);
                IsRotating = true;
                // One hit is enough, so the turn is applied once per frame however many probes
                // touch.
                break;
            }
        }
    }
}
