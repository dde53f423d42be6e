// Stand-in for Unity's Gizmos: the scene view's drawing, which has no screen here. EngineHost.DrawGizmos runs the
// scripts' OnDrawGizmos and gets what they drew, one line a shape, its points through Gizmos.matrix.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Gizmos
    {
        internal static readonly List<string> drawn = new List<string>();
        public static Color color { get; set; }
        public static Matrix4x4 matrix { get; set; }

        // Unity's state at the start of each script's drawing.
        internal static void Reset()
        {
            color = Color.white;
            matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, Vector3.one);
        }

        static Vector3 World(Vector3 p)
        {
            Matrix4x4 m = matrix;
            return new Vector3(m.m00 * p.x + m.m01 * p.y + m.m02 * p.z + m.m03, m.m10 * p.x + m.m11 * p.y + m.m12 * p.z + m.m13,
                m.m20 * p.x + m.m21 * p.y + m.m22 * p.z + m.m23);
        }

        static void Draw(string shape) { drawn.Add(shape + " " + color); }

        public static void DrawLine(Vector3 from, Vector3 to) { Draw("line " + World(from) + " " + World(to)); }
        public static void DrawSphere(Vector3 center, float radius) { Draw("sphere " + World(center) + " radius " + radius); }
        public static void DrawWireCube(Vector3 center, Vector3 size) { Draw("wire cube " + World(center) + " size " + size); }
    }
}
