// Stand-in for Unity's Rigidbody and joints: they keep their values; nothing falls, swings or is carried here.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public float mass { get; set; }
        public bool isKinematic { get; set; }
        public Vector3 centerOfMass { get; set; }

        public Rigidbody() { mass = 1f; }

        /// <summary>
        /// Velocity changes at once here; in Unity the force is applied at the next physics step.
        /// </summary>
        public void AddForce(Vector3 force) { velocity += force * (Time.fixedDeltaTime / mass); }
    }

    public enum ConfigurableJointMotion { Locked, Limited, Free }
    public enum RotationDriveMode { XYAndZ, Slerp }

    public struct JointDrive
    {
        public float positionSpring;
        public float positionDamper;
        public float maximumForce;
    }

    public struct JointLimits
    {
        public float min;
        public float max;
        public float bounciness;
        public float bounceMinVelocity;
    }

    public struct JointMotor
    {
        public float targetVelocity;
        public float force;
    }

    public struct JointSpring
    {
        public float spring;
        public float damper;
        public float targetPosition;
    }

    public class Joint : Component
    {
        public Rigidbody connectedBody { get; set; }
        public Vector3 anchor { get; set; }
        public Vector3 axis { get; set; }
        public Vector3 connectedAnchor { get; set; }
        public bool autoConfigureConnectedAnchor { get; set; }
        public float massScale { get; set; }
        public float connectedMassScale { get; set; }
        // No body moves, so no joint carries a force.
        public Vector3 currentForce { get { return Vector3.zero; } }
    }

    public class HingeJoint : Joint
    {
        public bool useSpring { get; set; }
        public bool useMotor { get; set; }
        public bool useLimits { get; set; }
        public JointSpring spring { get; set; }
        public JointMotor motor { get; set; }
        public JointLimits limits { get; set; }
        /// <summary>
        /// Always 0 here, unlike Unity, which gives the hinge's current angle.
        /// </summary>
        public float angle { get { return 0f; } }
    }

    public class ConfigurableJoint : Joint
    {
        public ConfigurableJointMotion xMotion { get; set; }
        public ConfigurableJointMotion yMotion { get; set; }
        public ConfigurableJointMotion zMotion { get; set; }
        public ConfigurableJointMotion angularXMotion { get; set; }
        public ConfigurableJointMotion angularYMotion { get; set; }
        public ConfigurableJointMotion angularZMotion { get; set; }
        public RotationDriveMode rotationDriveMode { get; set; }
        public JointDrive slerpDrive { get; set; }
    }
}
