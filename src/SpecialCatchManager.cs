/*
 * Runs the grabber from input to swing. OnEnable wires the UI pick and cut buttons to Shot and
 * Cut, and a primary click off the UI picks a doll by raycast. Shot extends the silk rope each
 * frame until the state leaves Shooting; Scrolling, which needs catchedObj set, joins the doll to
 * ropeEnd, and ScrollingE retracts the rope while RotateToInitialE straightens ropeStart, entering
 * Handling only when both finish. During Handling FixedUpdate swings ropeStart with an amplitude
 * that AddAmp, SubAmp and SpecialHandler adjust, and the overridable steps let
 * SpecialCatchCylinderManager swap the rope for a cylinder.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Rope-based grabber: shoots toward the selected doll, reels it in, swings it with a damped sine,
/// and cuts it loose. States go Idle, Shooting, Scrolling, Handling, Scrolling while the cut reels
/// in, then back to Idle.
/// </summary>
public class SpecialCatchManager : AbstractCatchManager
{
	//滑轮控件
	public UltimateRope rope;

	//滑轮起点和终点
	public GameObject ropeStart;
	/// <summary>
	/// Reparented in Start to the silk rope's last link and joined there.
	/// </summary>
	public GameObject ropeEnd;

	//抓中的物体
	public GameObject catchedObj;

	/// <summary>
	/// Set in Awake; the last instance to wake is the one SpecialHandler reaches.
	/// </summary>
	public static SpecialCatchManager instance;

	//振幅
	public float amplitude;

	//衰减系数
	public float attenuation;

	//摆动周期
	public float frequency = 1;

	/// <summary>
	/// Seconds into the current swing, advanced in FixedUpdate and reset to 0 by SpecialHandler.
	/// </summary>
	[HideInInspector]
	public float swingTime;

	[SerializeField]
	protected GameObject selectedObj;

	protected DollAndMachineHandler dollAndMachineHandler;

	/// <summary>
	/// True while RotateToInitialE runs; ScrollingE waits on it before entering Handling.
	/// </summary>
	protected bool isRotating;

	private float forceTime;

	private void Awake()
	{
		instance = this;
		dollAndMachineHandler = FindObjectOfType<DollAndMachineHandler>();
	}

	void Start()
	{
		// Needs InitRope to have assigned rope already: ropeEnd is hung on the rope's last child
		// link, and that link's second ConfigurableJoint is pinned at ropeEnd's origin, so the
		// link must carry at least two joints.
		ropeEnd.transform.SetParent(rope.transform.GetChild(rope.transform.childCount - 1));
		ropeEnd.GetComponent<Rigidbody>().isKinematic = false;
		ropeEnd.transform.parent.GetComponents<ConfigurableJoint>()[1].autoConfigureConnectedAnchor = false;
		ropeEnd.transform.parent.GetComponents<ConfigurableJoint>()[1].connectedAnchor = Vector3.zero;
	}

	void OnEnable()
	{
		// Subscribed here and removed in OnDisable, so the pick and cut buttons act only while
		// this component is enabled.
		MainUI.Instance.OnPickBtnClick += HandlePickBtnClick;
		MainUI.Instance.OnCutBtnClick += HandleCutBtnClick;
		IsHandleable = true;
		Button.ButtonClickedEvent addAmpEvent = new Button.ButtonClickedEvent();
		addAmpEvent.AddListener(AddAmp);
		Button.ButtonClickedEvent subAmpEvent = new Button.ButtonClickedEvent();
		subAmpEvent.AddListener(SubAmp);
	}

	void OnDisable()
	{
		MainUI.Instance.OnPickBtnClick -= HandlePickBtnClick;
		MainUI.Instance.OnCutBtnClick -= HandleCutBtnClick;
	}

	void HandlePickBtnClick()
	{
		Shot();
	}

	void HandleCutBtnClick()
	{
		Cut();
	}

	void Update()
	{
		if (Input.GetMouseButtonUp(0))
		{
			if (FairyGUI.Stage.isTouchOnUI)
			{
				return;
			}
			// Layer 8 only (mask 256), up to 100 units; the selection is the first child of the
			// hit collider's object, and a click that misses clears it.
			LayerMask mask = 1 << 8;
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit = new RaycastHit();
			if (Physics.Raycast(ray.origin, ray.direction, out hit, 100, mask))
			{
				selectedObj = hit.collider.transform.GetChild(0).gameObject;
			}
			else
			{
				selectedObj = null;
			}
		}
	}

	private void FixedUpdate()
	{
		if (this.currentState == CatchState.Handling)
		{
			amplitude = Mathf.Clamp(amplitude, 0, 50);
			// Example: amplitude 20, frequency 1 and swingTime 0.25 give 20 * sin(π/2) = 20
			// degrees about Y, applied after the base 90 degree X tilt.
			float angle = amplitude * Mathf.Sin(2 * Mathf.PI * swingTime * frequency);
			ropeStart.transform.rotation = Quaternion.Euler(new Vector3(90, 0, 0)) * Quaternion.Euler(new Vector3(0, angle, 0));
			// Decay is linear: attenuation 5 brings 20 down to 0 in 4 seconds, and a negative
			// result is clamped back to 0 on the next step.
			amplitude -= attenuation * Time.fixedDeltaTime;
			swingTime += Time.fixedDeltaTime;
		}
	}

	/// <summary>
	/// 生成滑轮
	/// </summary>
	public virtual void InitRope(GameObject startEnd, MachineData machineData)
	{
		//滑轮下面的粗线
		GameObject ropeSilkObj = new GameObject();
		ropeSilkObj.name = "RopeSilk";
		ropeSilkObj.transform.SetParent(transform);
		UltimateRope ropeSilk = ropeSilkObj.AddComponent<UltimateRope>();
		// The short silk line runs from ropeStart to ropeEnd as one 0.02 link and can extend up to
		// 0.7; it becomes the rope field that ShotE, ScrollingE and CutE extend and retract.
		ropeSilk.RopeStart = ropeStart;
		ropeSilk.RopeDiameter = 0.01f;
		ropeSilk.RopeNodes = new List<UltimateRope.RopeNode>();
		ropeSilk.RopeNodes.Add(new UltimateRope.RopeNode());
		ropeSilk.RopeNodes[0].goNode = ropeEnd;
		ropeSilk.RopeNodes[0].fLength = 0.02f;
		ropeSilk.RopeNodes[0].nNumLinks = 1;
		ropeSilk.RopeNodes[0].eColliderType = UltimateRope.EColliderType.None;

		ropeSilk.LinkSolverIterationCount = 75;
		ropeSilk.LinkJointAngularXLimit = 5;
		ropeSilk.LinkJointAngularYLimit = 1;
		ropeSilk.LinkJointAngularZLimit = 5;
		ropeSilk.LinkJointSpringValue = 1000f;
		ropeSilk.LinkJointDamperValue = 1f;
		ropeSilk.LinkJointMaxForceValue = 10000f;
		ropeSilk.IsExtensible = true;
		ropeSilk.ExtensibleLength = 0.7f;
		ropeSilk.RopeMaterial = ((GameObject)Resources.Load("Prefabs/Test/ZhiZhuSi")).GetComponent<MeshRenderer>().sharedMaterial;
		ropeSilk.RopeSectionMaterial = ((GameObject)Resources.Load("Prefabs/Test/ZhiZhuSi")).GetComponent<MeshRenderer>().sharedMaterial;
		ropeSilk.Regenerate(true);
		this.rope = ropeSilk;

		GameObject ropeObj = new GameObject();
		ropeObj.name = "Rope";
		ropeObj.transform.SetParent(transform);
		// This local rope shadows the field, so the field keeps pointing at the silk line; this
		// one runs from startEnd to this object with ceil(length / 0.04) links, so 0.5 gives 13.
		UltimateRope rope = ropeObj.AddComponent<UltimateRope>();
		rope.RopeStart = startEnd.gameObject;
		rope.RopeDiameter = 0.01f;
		rope.RopeNodes = new System.Collections.Generic.List<UltimateRope.RopeNode>();
		rope.RopeNodes.Add(new UltimateRope.RopeNode());
		rope.RopeNodes[0].goNode = gameObject;
		rope.RopeNodes[0].fLength = machineData.ropeInitialLength;
		rope.RopeNodes[0].nNumLinks = Mathf.CeilToInt(machineData.ropeInitialLength / 0.04f);
		rope.RopeNodes[0].eColliderType = UltimateRope.EColliderType.None;

		rope.LinkSolverIterationCount = 75;
		rope.LinkJointAngularXLimit = 5;
		rope.LinkJointAngularYLimit = 5;
		rope.LinkJointAngularZLimit = 5;
		rope.LinkJointSpringValue = 100f;
		rope.LinkJointDamperValue = 5.0f;
		rope.LinkJointMaxForceValue = 1000f;
		rope.IsExtensible = true;
		rope.ExtensibleLength = machineData.ropeExtensibleLength;
		rope.RopeMaterial = ((GameObject)Resources.Load("Prefabs/Test/ZhiZhuSi")).GetComponent<MeshRenderer>().sharedMaterial;
		rope.RopeSectionMaterial = ((GameObject)Resources.Load("Prefabs/Test/ZhiZhuSi")).GetComponent<MeshRenderer>().sharedMaterial;
		rope.Regenerate(true);
	}

	/// <summary>
	/// 射击
	/// </summary>
	public void Shot()
	{
		// Only fires while handleable and Idle, and only if the handler (else this manager's click) has selected a doll.
		if (!this.IsHandleable)
		{
			return;
		}
		selectedObj = this.dollAndMachineHandler.GetSelectedObj() ?? selectedObj;
		if (selectedObj != null)
		{
			if (currentState == CatchState.Idle)
			{
				this.currentState = CatchState.Shooting;
				// Clears the selection held on GameManager.instance's DollAndMachineHandler once
				// the shot starts.
				GameManager.instance.GetComponent<DollAndMachineHandler>().CancelSelected();
				this.StartCoroutine(ShotE());
			}
		}
	}

	/// <summary>
	/// 发射的过程
	/// </summary>
	/// <returns></returns>
	protected virtual IEnumerator ShotE()
	{
		ropeStart.transform.LookAt(this.selectedObj.transform, Vector3.up);
		while (currentState == CatchState.Shooting)
		{
			// Extends 2 units per second for as long as the state stays Shooting.
			rope.ExtendRope(UltimateRope.ERopeExtensionMode.LinearExtensionIncrement, 2.0f * Time.deltaTime);
			yield return null;
		}
	}

	/// <summary>
	/// 滑轮收缩
	/// </summary>
	public virtual void Scrolling()
	{
		currentState = CatchState.Scrolling;
		// catchedObj must already be set; the doll is joined half a unit above its origin to a
		// point 0.01 below ropeEnd, locked in position and free to turn under a weak slerp spring.
		catchedObj.AddComponent<ConfigurableJoint>().connectedBody = ropeEnd.GetComponent<Rigidbody>();
		catchedObj.GetComponent<ConfigurableJoint>().autoConfigureConnectedAnchor = false;
		catchedObj.GetComponent<ConfigurableJoint>().anchor = Vector3.up * 0.5f;
		catchedObj.GetComponent<ConfigurableJoint>().connectedAnchor = -Vector3.up * 0.01f;
		catchedObj.GetComponent<ConfigurableJoint>().xMotion = ConfigurableJointMotion.Locked;
		catchedObj.GetComponent<ConfigurableJoint>().yMotion = ConfigurableJointMotion.Locked;
		catchedObj.GetComponent<ConfigurableJoint>().zMotion = ConfigurableJointMotion.Locked;
		catchedObj.GetComponent<ConfigurableJoint>().angularXMotion = ConfigurableJointMotion.Free;
		catchedObj.GetComponent<ConfigurableJoint>().angularYMotion = ConfigurableJointMotion.Free;
		catchedObj.GetComponent<ConfigurableJoint>().angularZMotion = ConfigurableJointMotion.Free;
		catchedObj.GetComponent<ConfigurableJoint>().rotationDriveMode = RotationDriveMode.Slerp;
		JointDrive jointDrive = new JointDrive() { positionSpring = 1, positionDamper = 0.3f, maximumForce = float.MaxValue };
		catchedObj.GetComponent<ConfigurableJoint>().slerpDrive = jointDrive;
		StartCoroutine(ScrollingE());
	}

	/// <summary>
	/// 滑轮收缩的过程
	/// </summary>
	protected virtual IEnumerator ScrollingE()
	{
		// Straightening runs alongside the reel-in, and Handling waits until both are done.
		StartCoroutine(RotateToInitialE());

		while (rope.m_fCurrentExtension > 0.1f)
		{
			ropeEnd.GetComponent<Rigidbody>().isKinematic = false;
			// Retracts 0.1 per second, so an extension of 0.6 takes 5 seconds to reach 0.1.
			rope.ExtendRope(UltimateRope.ERopeExtensionMode.LinearExtensionIncrement, -0.1f * Time.deltaTime);
			yield return null;
		}
		while (isRotating)
		{
			yield return null;
		}
		this.currentState = CatchState.Handling;

		MainUI.Instance.switchBtn();
	}

	/// <summary>
	/// 将摆线摆正
	/// </summary>
	/// <returns></returns>
	protected IEnumerator RotateToInitialE()
	{
		isRotating = true;
		Quaternion startRotation = ropeStart.transform.rotation;
		Quaternion targetRotation = Quaternion.Euler(new Vector3(90, 0, 0));
		float currentTime = 0;
		// Two seconds in all; the last step can push currentTime / 2 past 1, which Slerp clamps to
		// the target.
		while (currentTime <= 2)
		{
			currentTime += Time.deltaTime;
			ropeStart.transform.rotation = Quaternion.Slerp(startRotation, targetRotation, currentTime / 2);
			yield return null;
		}
		// Zeroing amplitude makes the Handling swing start from rest.
		amplitude = 0;
		isRotating = false;
	}

	public void Cut()
	{
		// Cut is only allowed while Handling, which it leaves at once, so a second tap during the
		// reel-in starts no second cut.
		if (currentState == CatchState.Handling)
		{
			currentState = CatchState.Scrolling;
			StartCoroutine(CutE());
		}
	}

	protected virtual IEnumerator CutE()
	{
		// The joint goes first so the doll drops before the line retracts at 10 per second.
		Destroy(catchedObj.GetComponent<ConfigurableJoint>());
		while (rope.m_fCurrentExtension > 0.01f)
		{
			ropeEnd.GetComponent<Rigidbody>().isKinematic = false;
			rope.ExtendRope(UltimateRope.ERopeExtensionMode.LinearExtensionIncrement, -10f * Time.deltaTime);
			yield return null;
		}
		selectedObj = null;
		catchedObj = null;
		currentState = CatchState.Idle;

		MainUI.Instance.switchBtn();
	}
	protected virtual void AddAmp()
	{
		// Each tap adds 5 degrees, and FixedUpdate caps amplitude at 50.
		amplitude += 5;
	}

	protected virtual void SubAmp()
	{
		amplitude -= 5;
		amplitude = Mathf.Max(0, amplitude);
	}
}
