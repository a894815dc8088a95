// Stands in for Curvy's SplinePathMeshBuilder, which HexAreaVectorLineCurvy and CachedHexRange
// use to turn a spline into a mesh: a small working replacement written from those callers, not
// the library. Refresh refills its one Mesh (made on first use) with one vertex per control point
// position, in order, so a mesh kept from an earlier Refresh changes unless it was copied.
using UnityEngine;

public class SplinePathMeshBuilder : MonoBehaviour
{
    // The spline followed; when unset, the CurvySpline on the same GameObject.
    public CurvySpline Spline;
    public Mesh Mesh;

    public void Refresh()
    {
        var spline = Spline != null ? Spline : GetComponent<CurvySpline>();
        if (Mesh == null) Mesh = new Mesh();
        Mesh.Clear();
        if (spline != null)
        {
            var vertices = new Vector3[spline.ControlPoints.Count];
            for (int i = 0; i < vertices.Length; i++) vertices[i] = spline.ControlPoints[i].transform.position;
            Mesh.vertices = vertices;
        }
    }
}
