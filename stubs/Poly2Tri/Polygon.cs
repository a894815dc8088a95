// Stands in for the Poly2Tri library's polygon types (PolygonPoint, Polygon, DelaunayTriangle),
// used by GroundRenderMesh and Scavenger.Polygon: a small working replacement written from those
// callers, not the library.
using System.Collections.Generic;

namespace Poly2Tri
{
    public class PolygonPoint
    {
        public double X;
        public double Y;

        public PolygonPoint(double x, double y)
        {
            X = x;
            Y = y;
        }
    }

    // A simple polygon, either winding; Triangles is filled by P2T.Triangulate.
    public class Polygon
    {
        public IList<PolygonPoint> Points;
        public IList<DelaunayTriangle> Triangles = new List<DelaunayTriangle>();

        public Polygon(IList<PolygonPoint> points)
        {
            Points = new List<PolygonPoint>(points);
        }
    }

    // Three of the polygon's points, counter-clockwise.
    public class DelaunayTriangle
    {
        public PolygonPoint[] Points;

        public DelaunayTriangle(PolygonPoint a, PolygonPoint b, PolygonPoint c)
        {
            Points = new[] { a, b, c };
        }
    }
}
