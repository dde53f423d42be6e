/*
 * Fades a character out by swapping in fade materials, lowering the alpha of the first two
 * materials in steps over about half a second, then destroying the object given to StartFade once
 * alpha reaches 0.1 or less.
 */
using UnityEngine;

public class FadeCharacter : MonoBehaviour {
	public Material[] fadeMaterials;
	Renderer ren;
	float elapseTime;
	float totalTime;
	bool fadeing;
	GameObject target;
	readonly float lastTime = 0.5f;
	readonly float waitTimeEachFrame = 0.165f;
	float alphaValue = 1;

	void Start() {
		ren = GetComponent<Renderer>(); 
	}

	public void StartFade(GameObject go) {
		fadeing = true;
		elapseTime = 0;
		alphaValue = 1;
		totalTime = 0;
		ChangeToFadeMode();
		target = go;
	}

	void Update() {
		if (fadeing) {
			elapseTime += Time.deltaTime;
			totalTime += Time.deltaTime;
			if (elapseTime > waitTimeEachFrame) {
				Color tmp = ren.materials[0].color;
				ren.materials[0].SetColor("_Color", new Color(tmp.r, tmp.g, tmp.b, alphaValue));
				tmp = ren.materials[1].color;
				ren.materials[1].SetColor("_Color", new Color(tmp.r, tmp.g, tmp.b, alphaValue));
				Debug.Log("alpha value = " + alphaValue);
				// Alpha is set after the color is applied, so each step shows the previous value;
				// at totalTime 0.33 it becomes 1 - 0.33/0.5 = 0.34.
				alphaValue = 1 - totalTime/lastTime;
				elapseTime = 0;
				if (alphaValue <= 0.1f) {
					Destroy(target);
				}
			}
		}
	}

	/// <summary>
	/// Carries the two current textures over onto the fade materials.
	/// </summary>
	void ChangeToFadeMode() {
		Texture tex1 = ren.materials[0].mainTexture;
		Texture tex2 = ren.materials[1].mainTexture;
		ren.materials = fadeMaterials;
		ren.materials[0].mainTexture = tex1;
		ren.materials[1].mainTexture = tex2;
	}
}
