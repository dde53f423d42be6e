using UnityEngine;

public class SpecialBall : MonoBehaviour {
	void OnTriggerEnter(Collider other){
		
		// Only reacts while shooting, so one ball switches state once.
		if (other.gameObject.layer == 9 && SpecialCatchManager.instance.currentState == CatchState.Shooting) {
			SpecialCatchManager.instance.catchedObj = this.gameObject;
			SpecialCatchManager.instance.currentState = CatchState.Scrolling;
			SpecialCatchManager.instance.Scrolling ();
		}
	}
}
