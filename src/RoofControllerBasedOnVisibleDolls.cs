/*
 * Keeps a list of dolls that the machine reports as visible or invisible through its events.
 * CheckOcclude casts a ray from the main camera to each doll the machine still manages, and hides
 * the roof as soon as one ray hits a roof object or its child. The roof is shown again once no
 * doll's ray hits a roof.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoofControllerBasedOnVisibleDolls : RoofController
{
    /// <summary>
    /// Add does not check for duplicates, so a doll reported visible twice appears twice, and each
    /// Remove drops only one entry.
    /// </summary>
    private List<DollManager> visibleDolls;

    public RoofControllerBasedOnVisibleDolls(MachineManager machineManager) : base(machineManager)
    {
        visibleDolls = new List<DollManager>();

        ownerMachineManager.OnDollIsVisible += AddVisibleDoll;
        ownerMachineManager.OnDollIsInvisible += RemoveVisibleDoll;
    }

    ~RoofControllerBasedOnVisibleDolls()
    {
        ownerMachineManager.OnDollIsVisible -= AddVisibleDoll;
        ownerMachineManager.OnDollIsInvisible -= RemoveVisibleDoll;
    }

    private void AddVisibleDoll(DollManager dollManager)
    {
        visibleDolls.Add(dollManager);
    }

    private void RemoveVisibleDoll(DollManager dollManager)
    {
        visibleDolls.Remove(dollManager);
    }

    public override void CheckOcclude()
    {
        // This local flag ends every loop after the first roof hit; the field this.isOccluded
        // holds the state between calls.
        bool isOccluded = false;

        for (int i = 0; i < visibleDolls.Count; i++)
        {
            if (isOccluded)
            {
                break;
            }
            // Dolls the machine no longer manages are skipped even while listed.
            if (!ownerMachineManager.isDollIsManaged(visibleDolls[i])) continue;

            // The ray aims at the doll's parent position, not the doll's own transform.
            var direction = visibleDolls[i].transform.parent.position - Camera.main.transform.position;

            var hits = Physics.RaycastAll(Camera.main.transform.position, direction, direction.magnitude);

            if (hits != null)
            {
                for (int j = 0; j < hits.Length; j++)
                {
                    if (isOccluded)
                    {
                        break;
                    }

                    for (int k = 0; k < occludeRoofs.Count; k++)
                    {
                        if (hits[j].collider.gameObject == occludeRoofs[k] || hits[j].collider.gameObject.transform.IsChildOf(occludeRoofs[k].transform))
                        {
                            if (!this.isOccluded)
                            {
                                this.isOccluded = true;
                                HideRoof();
                            }

                            isOccluded = true;

                            break;
                        }
                    }
                }
            }
        }
        
        // Also reached with an empty list, so losing every visible doll shows a hidden roof again.
        if (!isOccluded && this.isOccluded)
        {
            this.isOccluded = false;
            ShowRoof();
        }
    }
}
