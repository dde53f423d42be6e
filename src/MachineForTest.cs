/*
 * On Awake, every DollManager under this object creates its ball.
 */
using UnityEngine;

public class MachineForTest : MonoBehaviour {

	// Use this for initialization
	void Awake () {
        DollManager[] dolls = transform.GetComponentsInChildren<DollManager>();
        for(int i = 0; i < dolls.Length;i++)
        {
            dolls[i].CreateBall();
        }
	}
	
}
