/*
 * Moves a particle each frame toward a target and then signals arrival. The target is either the
 * pick-up button's screen position, mapped into world space, or the active machine's position.
 * Once the particle is within 0.1 units it raises OnParticleArrive and deactivates itself. Init
 * resets the arrival flag before the object is reused.
 */
using UnityEngine;

public class ParticleMovement : MonoBehaviour
{
    public event System.Action OnParticleArrive;

    bool isPickingUp;
    bool hasArrived;

    Vector3 targetPos;
    float moveFactor = 2;

    public void Init(bool isPickingUp)
    {
        this.isPickingUp = isPickingUp;
        hasArrived = false;
    }

    void Update()
    {
        if (hasArrived)
        {
            if (OnParticleArrive != null)
            {
                OnParticleArrive();
            }
            this.gameObject.SetActive(false);
        }

        Vector2 uiButtonPos = MainUI.Instance.GetPickUpButtonScreenPos();
        if (isPickingUp)
        {
            // The z value of 3 is the depth in front of the main camera at which the button's
            // screen point is placed.
            targetPos = Camera.main.ScreenToWorldPoint(new Vector3(uiButtonPos.x, uiButtonPos.y, 3));
        }
        else
        {
            targetPos = MachineManager.ActiveInstance.transform.position;
        }

        // A squared distance of 0.01 is a real distance of 0.1 units, so the comparison needs no
        // square root.
        if ((targetPos - this.transform.position).sqrMagnitude > 0.01f)
        {
            this.transform.LookAt(targetPos, Vector3.up);
            // Each frame covers deltaTime * 2 of the remaining gap, about 3.3% at 60 fps, so the
            // particle slows as it nears and needs the threshold above to ever count as arrived.
            this.transform.position = Vector3.Lerp(this.transform.position, targetPos, Time.deltaTime * moveFactor);
        }
        else
        {
            hasArrived = true;
        }
    }
}
