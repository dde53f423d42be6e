// Stand-in for Unity's Gizmos: editor-only drawing, which has no screen here; the calls keep their state only.
namespace UnityEngine
{
    public class Gizmos
    {
        public static Color color { get; set; }
        public static Matrix4x4 matrix { get; set; }
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }
}
