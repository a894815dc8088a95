// Stands in for Curvy's CurvySplineSegment: a control point of a CurvySpline (a small working
// replacement written from the callers, not the library). Its transform's position is the point.
using UnityEngine;

public class CurvySplineSegment : MonoBehaviour
{
}
