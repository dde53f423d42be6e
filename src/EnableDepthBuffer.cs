/*
 * Turns on depth texture output for the attached camera at Start when enable is set.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class EnableDepthBuffer : MonoBehaviour
{
	public bool enable = true;

	// Use this for initialization
	void Start ()
	{
		Set();
	}

	void Set()
	{
		if(enable)
		{
    			// OR-ing keeps any texture modes already requested.
    			GetComponent<Camera>().depthTextureMode |= DepthTextureMode.Depth;
		}
	}
}
