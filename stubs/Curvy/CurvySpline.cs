// Stands in for Curvy's CurvySpline, the spline HexAreaVectorLineCurvy and CachedHexRange build:
// a small working replacement written from those callers, not the library. Its control points
// are child GameObjects, each with a CurvySplineSegment; only their positions count.
using System.Collections.Generic;
using UnityEngine;

public class CurvySpline : MonoBehaviour
{
    public List<CurvySplineSegment> ControlPoints = new List<CurvySplineSegment>();

    // Destroys every control point's GameObject.
    public void Clear()
    {
        foreach (var point in ControlPoints) Destroy(point.gameObject);
        ControlPoints.Clear();
    }

    // Makes a new control point (at the spline's position) just after "after", or last when
    // "after" is null or not on this spline, and returns it.
    public CurvySplineSegment Add(CurvySplineSegment after, bool refresh)
    {
        var node = new GameObject("CP" + ControlPoints.Count);
        node.transform.parent = transform;
        node.transform.position = transform.position;
        var point = node.AddComponent<CurvySplineSegment>();
        int index = after == null ? -1 : ControlPoints.IndexOf(after);
        if (index < 0) ControlPoints.Add(point);
        else ControlPoints.Insert(index + 1, point);
        if (refresh) RefreshImmediately();
        return point;
    }

    // Drops control points whose GameObject was destroyed from elsewhere.
    public void RefreshImmediately()
    {
        ControlPoints.RemoveAll(point => point == null || point.gameObject == null || point.transform.parent != transform);
    }
}
