/*
 * When a ZHUA_ZI_LAYER collider enters this ball's trigger during Shooting, the ball becomes the
 * caught object and the manager starts Scrolling.
 */
using UnityEngine;

public class SpecialBall : MonoBehaviour {
	void OnTriggerEnter(Collider other){
		
		if (other.gameObject.layer == LayerInfo.ZHUA_ZI_LAYER && SpecialCatchManager.instance.currentState == CatchState.Shooting) {
			SpecialCatchManager.instance.catchedObj = this.gameObject;
			SpecialCatchManager.instance.currentState = CatchState.Scrolling;
			SpecialCatchManager.instance.Scrolling ();
		}
	}
}
