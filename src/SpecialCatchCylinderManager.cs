/*
 * Replaces the grabber's reel-in line with a cylinder model that hangs from ropeStart on a spring
 * hinge and changes length through its Y scale. Shooting lengthens it; reeling in shortens it to
 * 0.1 and then frees its body as a swinging rigidbody for Handling; cutting makes the body
 * kinematic again and shrinks the cylinder to its starting scale before returning to Idle. Each
 * physics step moves ropeEnd onto the cylinder's tip, and during Handling the hinge limits are
 * switched by the angle the body rests at. The swing buttons push the body sideways instead of
 * changing the amplitude.
 */
using UnityEngine;
using System.Collections;


public class SpecialCatchCylinderManager : SpecialCatchManager
{
	//圆柱的模型
	public GameObject cylinderObj;

	//圆柱模型的初始大小
	public float initialScaleY;

	/// <summary>
	/// First child of cylinderObj; the rigidbody that hangs on the hinge and swings.
	/// </summary>
	private Transform cylinderBody;
	/// <summary>
	/// Grandchild at the cylinder's tip; ropeEnd is moved onto it every physics step.
	/// </summary>
	private Transform cylinderEnd;

	/// <summary>
	/// Needs cylinderObj to exist already, which InitRope creates by instantiating the cylinder
	/// prefab.
	/// </summary>
	void Start()
	{
		ropeEnd.transform.position = ropeStart.transform.position - new Vector3(0, 0.01f, 0);
		ropeEnd.transform.localScale = Vector3.one;
		if (!ropeEnd.GetComponent<Rigidbody>())
		{
			ropeEnd.AddComponent<Rigidbody>();
		}
		ropeEnd.GetComponent<Rigidbody>().isKinematic = true;

		// ropeEnd sits 0.01 below ropeStart, so the Y scale starts at 0.01 * 0.5 = 0.005, which
		// becomes initialScaleY, the length CutE shrinks back to.
		cylinderObj.transform.localScale = new Vector3(0.005f, (ropeStart.transform.position.y - ropeEnd.transform.position.y) * 0.5f, 0.005f);
		this.initialScaleY = cylinderObj.transform.localScale.y;
		cylinderObj.transform.SetParent(ropeStart.transform);
		this.cylinderBody = cylinderObj.transform.GetChild(0);
		this.cylinderEnd = cylinderObj.transform.GetChild(0).GetChild(0);
		cylinderBody.GetComponent<Rigidbody>().isKinematic = true;
		HingeJoint hinge = cylinderBody.gameObject.AddComponent<HingeJoint>();
		hinge.connectedBody = ropeStart.GetComponent<Rigidbody>();
		// The hinge pivots one unit below the body's local origin and meets ropeStart's own
		// origin; with a spring of 10 it pulls the swing back toward the rest angle.
		hinge.anchor = new Vector3(0, -1, 0);
		hinge.connectedAnchor = Vector3.zero;
		hinge.axis = Vector3.forward;
		hinge.autoConfigureConnectedAnchor = false;
		hinge.useSpring = true;
		JointSpring spring = new JointSpring() { spring = 10 };
		hinge.spring = spring;
	}

	private void FixedUpdate()
	{
		ropeEnd.transform.position = cylinderEnd.position;
		if (this.currentState == CatchState.Handling)
		{
			// Limits are switched only once the body has come to rest: a rest angle between 2 and
			// 8 degrees turns them on, under 2 turns them off, and 8 or more leaves them as they
			// are.
			if (cylinderBody.GetComponent<Rigidbody>().velocity.sqrMagnitude < Mathf.Epsilon)
			{
				if (Mathf.Abs(cylinderBody.GetComponent<HingeJoint>().angle) > 2 && Mathf.Abs(cylinderBody.GetComponent<HingeJoint>().angle) < 8)
				{
					cylinderBody.GetComponent<HingeJoint>().useLimits = true;

				}
				else if (Mathf.Abs(cylinderBody.GetComponent<HingeJoint>().angle) < 2)
				{
					cylinderBody.GetComponent<HingeJoint>().useLimits = false;
				}
			}
		}
	}

	public override void InitRope(GameObject startEnd, MachineData machineData)
	{
		// Unlike the base version, only the main rope is built here and the rope field is not
		// assigned; the cylinder takes the place of the reel-in line.
		GameObject ropeObj = new GameObject();
		ropeObj.name = "Rope";
		ropeObj.transform.SetParent(transform);
		UltimateRope rope = ropeObj.AddComponent<UltimateRope>();
		rope.RopeStart = startEnd.gameObject;
		rope.RopeDiameter = 0.01f;
		rope.RopeNodes = new System.Collections.Generic.List<UltimateRope.RopeNode>();
		rope.RopeNodes.Add(new UltimateRope.RopeNode());
		rope.RopeNodes[0].goNode = gameObject;
		rope.RopeNodes[0].fLength = machineData.ropeInitialLength;
		// One link per 0.04 of length, rounded up: 1.0 gives 25 links, 1.01 gives 26.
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

		cylinderObj = Instantiate(Resources.Load("Prefabs/Test/Cylinder")) as GameObject;
		cylinderObj.transform.position = ropeStart.transform.position;
		// Flipped 180 degrees about X so the cylinder's local up points downward from ropeStart.
		cylinderObj.transform.rotation = Quaternion.Euler(180, 0, 0);
	}

	public override void Scrolling()
	{
		currentState = CatchState.Scrolling;

		// The doll hangs from the cylinder body, joined half a unit above its own origin to one
		// unit up on the body, locked in position but free to turn under a weak slerp spring.
		catchedObj.AddComponent<ConfigurableJoint>().connectedBody = cylinderBody.GetComponent<Rigidbody>();
		catchedObj.GetComponent<ConfigurableJoint>().anchor = Vector3.up * 0.5f;
		catchedObj.GetComponent<ConfigurableJoint>().connectedAnchor = Vector3.up;
		catchedObj.GetComponent<ConfigurableJoint>().autoConfigureConnectedAnchor = false;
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

	protected override IEnumerator ShotE()
	{
		ropeStart.transform.LookAt(this.selectedObj.transform, Vector3.up);
		while (currentState == CatchState.Shooting)
		{
			// Grows the cylinder by 0.2 scale units per second until something moves the state out
			// of Shooting.
			cylinderObj.transform.localScale = new Vector3(cylinderObj.transform.localScale.x, cylinderObj.transform.localScale.y + 0.2f * Time.deltaTime, cylinderObj.transform.localScale.z);
			yield return null;
		}
	}

	protected override IEnumerator ScrollingE()
	{
		StartCoroutine(RotateToInitialE());

		while (cylinderObj.transform.localScale.y > 0.1f)
		{
			// Anchors are set again each frame while the cylinder shrinks under the doll.
			catchedObj.GetComponent<ConfigurableJoint>().anchor = Vector3.up * 0.5f;
			catchedObj.GetComponent<ConfigurableJoint>().connectedAnchor = Vector3.up;

			// At 0.05 per second, going from a Y scale of 1.0 down to 0.1 takes 18 seconds.
			cylinderObj.transform.localScale = new Vector3(cylinderObj.transform.localScale.x, cylinderObj.transform.localScale.y - 0.05f * Time.deltaTime, cylinderObj.transform.localScale.z);
			yield return null;
		}

		while (isRotating)
		{
			yield return null;
		}
		this.currentState = CatchState.Handling;
		MainUI.Instance.switchBtn();

		// Once reeled in, the body leaves the scaled cylinder and becomes a non-kinematic trigger,
		// and its hinge is set up again against ropeStart so it can swing freely.
		this.cylinderBody.SetParent(transform);
		this.cylinderBody.GetComponent<Rigidbody>().isKinematic = false;
		this.cylinderBody.GetComponent<Collider>().isTrigger = true;
		HingeJoint hinge = this.cylinderBody.GetComponent<HingeJoint>();
		hinge.connectedBody = ropeStart.GetComponent<Rigidbody>();
		hinge.anchor = new Vector3(0, -1, 0);
		hinge.connectedAnchor = Vector3.zero;
		hinge.axis = Vector3.forward;
		hinge.autoConfigureConnectedAnchor = false;
	}

	protected override IEnumerator CutE()
	{
		Destroy(catchedObj.GetComponent<ConfigurableJoint>());
		this.cylinderBody.GetComponent<Collider>().isTrigger = false;
		// Rotation is realigned before reparenting so the body goes back into the cylinder
		// straight.
		cylinderBody.rotation = cylinderObj.transform.rotation;
		this.cylinderBody.GetComponent<Rigidbody>().isKinematic = true;
		this.cylinderBody.SetParent(cylinderObj.transform);
		while (cylinderObj.transform.localScale.y > initialScaleY)
		{
			// Shrinks at 1 per second until back at the starting scale, after which the body's
			// local position is reset to one unit up.
			cylinderObj.transform.localScale = new Vector3(cylinderObj.transform.localScale.x, cylinderObj.transform.localScale.y - 1 * Time.deltaTime, cylinderObj.transform.localScale.z);
			yield return null;
		}
		cylinderBody.localPosition = Vector3.up;
		selectedObj = null;
		catchedObj = null;
		currentState = CatchState.Idle;
		MainUI.Instance.switchBtn();
	}

	protected override void AddAmp()
	{
		// Pushes the hanging body along world X with a force of 500 per call; SubAmp pushes the
		// other way.
		cylinderBody.GetComponent<Rigidbody>().AddForce(Vector3.right * 500);
	}

	protected override void SubAmp()
	{
		cylinderBody.GetComponent<Rigidbody>().AddForce(-Vector3.right * 500);
	}
}
