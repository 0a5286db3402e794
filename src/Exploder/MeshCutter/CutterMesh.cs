/*
 * Pairs a Unity mesh with a centroid point in one small value type.
 */
namespace Exploder.MeshCutter
{
    using UnityEngine;

    public struct CutterMesh
    {
        public Mesh mesh;
        public Vector3 centroid;
    }
}
