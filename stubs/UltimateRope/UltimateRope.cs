// Asset stand-in for the Ultimate Rope Editor's rope: Regenerate lays out link objects from RopeStart through the
// RopeNodes, each link jointed to the one before (a node's last link also to the node); the nodes hang straight down
// from RopeStart at their lengths, every frame, turned as RopeStart has turned since Regenerate (stiff links), so a
// node follows the start as the rope carries it; ExtendRope changes the extension within [0, ExtensibleLength], which
// moves the end node by the same length. No swinging.
using System.Collections.Generic;
using UnityEngine;

public class UltimateRope : MonoBehaviour
{
    public enum ERopeExtensionMode { LinearExtensionIncrement }
    public enum EColliderType { None, Capsule, Box }

    [System.Serializable]
    public class RopeNode
    {
        public GameObject goNode;
        public float fLength;
        public int nNumLinks;
        public EColliderType eColliderType;
    }

    public GameObject RopeStart;
    public List<RopeNode> RopeNodes = new List<RopeNode>();
    public float RopeDiameter;
    public Material RopeMaterial;
    public Material RopeSectionMaterial;
    public int LinkSolverIterationCount;
    public float LinkJointAngularXLimit;
    public float LinkJointAngularYLimit;
    public float LinkJointAngularZLimit;
    public float LinkJointSpringValue;
    public float LinkJointDamperValue;
    public float LinkJointMaxForceValue;
    public bool IsExtensible;
    public float ExtensibleLength;
    public float m_fCurrentExtension;
    readonly List<GameObject> links = new List<GameObject>();
    Quaternion startRotation;

    public bool Regenerate(bool bResetNodePositions = false)
    {
        foreach (GameObject l in links)
            Destroy(l);
        links.Clear();
        if (RopeStart == null || RopeNodes == null || RopeNodes.Count == 0)
            return false;
        foreach (RopeNode node in RopeNodes)
        {
            if (node.goNode == null)
                return false;
            for (int i = 0; i < node.nNumLinks; i++)
            {
                GameObject link = new GameObject("Link " + links.Count);
                link.transform.SetParent(transform);
                link.AddComponent<ConfigurableJoint>();
                links.Add(link);
            }
            if (node.nNumLinks > 0)
                links[links.Count - 1].AddComponent<ConfigurableJoint>().connectedBody = node.goNode.GetComponent<Rigidbody>();
        }
        startRotation = RopeStart.transform.rotation;
        m_fCurrentExtension = 0f;
        Layout();
        return true;
    }

    public void ExtendRope(ERopeExtensionMode eRopeExtensionMode, float fIncrement)
    {
        if (!IsExtensible || RopeStart == null || RopeNodes.Count == 0)
            return;
        m_fCurrentExtension = Mathf.Clamp(m_fCurrentExtension + fIncrement, 0f, ExtensibleLength);
        Layout();
    }

    void LateUpdate()
    {
        if (links.Count > 0 && RopeStart != null)
            Layout();
    }

    // Hangs each node below the one before (the last one also by the extension) and spreads the links between them.
    void Layout()
    {
        int k = 0;
        Vector3 from = RopeStart.transform.position, down = RopeStart.transform.rotation * Quaternion.Inverse(startRotation) * Vector3.down;
        for (int n = 0; n < RopeNodes.Count && RopeNodes[n].goNode != null; n++)
        {
            RopeNode node = RopeNodes[n];
            Vector3 to = from + down * (node.fLength + (n == RopeNodes.Count - 1 ? m_fCurrentExtension : 0f));
            for (int i = 0; i < node.nNumLinks && k < links.Count; i++, k++)
                links[k].transform.position = Vector3.Lerp(from, to, (i + 0.5f) / node.nNumLinks);
            // After the links: a node may hang under its last link.
            node.goNode.transform.position = to;
            from = to;
        }
    }
}
