using UnityEngine;

public class LookAtCamera : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        transform.LookAt(Camera.main.transform);
        // LookAt points forward at the camera; flipping it makes the object face the camera.
        transform.forward = -transform.forward;

        // Kept 20 units ahead along the camera's view direction.
        transform.position = Camera.main.transform.position + Camera.main.transform.forward * 20;
    }
}
