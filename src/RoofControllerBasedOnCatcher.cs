/*
 * Casts one ray from the main camera to a fixed point, and hides the machine's roof while any hit
 * belongs to a roof object or its children. Once no hit does, the roof is shown again.
 */
using UnityEngine;

public class RoofControllerBasedOnCatcher : RoofController
{
    private readonly Vector3 occludeCenterPos;

    public RoofControllerBasedOnCatcher(MachineManager machineManager, Vector3 occludeCenterPos) : base(machineManager)
    {
        this.occludeCenterPos = occludeCenterPos;
    }

    public override void CheckOcclude()
    {
        var direction = occludeCenterPos - Camera.main.transform.position;

        // The ray length is the distance to the point, so colliders beyond it are ignored.
        var hits = Physics.RaycastAll(Camera.main.transform.position, direction, direction.magnitude);

        if (hits != null)
        {
            var occlude = false;
            for (int i = 0; i < hits.Length; i++)
            {
                for (int j = 0; j < occludeRoofs.Count; j++)
                {
                    if (hits[i].collider.gameObject == occludeRoofs[j] || hits[i].collider.gameObject.transform.IsChildOf(occludeRoofs[j].transform))
                    {
                        // HideRoof runs only on the change into occlusion, so repeated checks do
                        // not restart the fades.
                        if (!isOccluded)
                        {
                            isOccluded = true;
                            HideRoof();
                        }
                        occlude = true;
                        break;
                    }
                }
                if (occlude)
                {
                    break;
                }
            }
            // A check with no roof hit restores the roof only if it was hidden.
            if (!occlude && isOccluded)
            {
                isOccluded = false;
                ShowRoof();
            }
        }
    }

}
