/*
 * Attached to a machine object, this builds a box collider sized to the current machine's hole and
 * a wind effect child, and enables or disables both with the component. On each physics step, it
 * pushes every collider hit on the doll layer within 1.5 units above it upward and sideways.
 */
using UnityEngine;

public class WindBehaviour : MonoBehaviour
{
	private BoxCollider boxCollider = null;
    /// <summary>
    /// Bitmask that selects only layer 8 for the raycast.
    /// </summary>
    private LayerMask dollLayer = 1 << 8;
    private readonly float forceScale = 10;

    private GameObject windEffect;

    void Awake()
    {
        gameObject.layer = LayerInfo.MACHINE_LAYER;

        boxCollider = gameObject.AddComponent<BoxCollider>();
        // Width and depth are the hole's diameter, twice holeRadius, and the height is 1.2.
        boxCollider.size = new Vector3(GameManager.instance.CurrentMachineData.holeRadius*2, 1.2f, GameManager.instance.CurrentMachineData.holeRadius*2);

        windEffect = Instantiate(Resources.Load(ResourcePathInfo.EFFECT_PREFAB_PATH + "Effects_Wind_01")) as GameObject;
        // The effect is parented and centred here so it follows this object; Awake creates it
        // before OnEnable first toggles it.
        windEffect.transform.SetParent(transform);
        windEffect.transform.localPosition = Vector3.zero;
    }

    private void OnEnable()
    {
        boxCollider.enabled = true;
        windEffect.SetActive(true);
    }

    private void OnDisable()
    {
        boxCollider.enabled = false;
        windEffect.SetActive(false);
    }

    private void FixedUpdate()
    {
        // RaycastAll returns every hit along the ray, not just the nearest one.
        RaycastHit[] dollHits = Physics.RaycastAll(transform.position, Vector3.up, 1.5f, dollLayer);

        if (dollHits != null)
        {
            for (int i = 0; i < dollHits.Length; ++i)
            {
                Rigidbody rigidbody = dollHits[i].collider.GetComponent<Rigidbody>();

                // The sign on each axis is drawn independently, so the push goes along one of four
                // diagonals.
                int randomX = Random.Range(-1f, 1f) > 0 ? 1 : -1;
                int randomZ = Random.Range(-1f, 1f) > 0 ? 1 : -1;

                // Scaling by mass gives every doll the same acceleration: a force of (±1, 1, ±1) ×
                // 10 × mass on each physics step.
                rigidbody.AddForce(new Vector3(randomX, 1, randomZ) * forceScale * rigidbody.mass);
            }
        }
    }
}
