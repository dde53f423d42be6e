// Stand-in for Unity's Bounds: an axis-aligned box by centre and size.
namespace UnityEngine
{
    public struct Bounds
    {
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }

        public Vector3 center { get; private set; }
        public Vector3 size { get; private set; }
        public Vector3 extents { get { return size * 0.5f; } }
    }
}
