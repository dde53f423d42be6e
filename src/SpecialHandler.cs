/*
 * Holding the right mouse button raises the grabber's swing amplitude by 30 per second, restarting
 * the swing phase when amplitude was under 0.1.
 */
using UnityEngine;

public class SpecialHandler : MonoBehaviour
{
	void Update()
	{
		if (Input.GetMouseButton(1))
		{
			if (SpecialCatchManager.instance.amplitude < 0.1f)
			{
				SpecialCatchManager.instance.swingTime = 0;
			}
			SpecialCatchManager.instance.amplitude += 30 * Time.deltaTime;
		}
	}
}
