// Stands in for the Poly2Tri library's P2T.Triangulate (a small working replacement written from
// its callers, not the library): ear clipping. A simple polygon of n points, either winding, with
// collinear or repeated points, gets n - 2 triangles that cover it; corners with no area (a point
// on a straight side, a repeated point) leave only when no proper ear is left.
using System;
using System.Collections.Generic;

namespace Poly2Tri
{
    public static class P2T
    {
        public static void Triangulate(Polygon polygon)
        {
            polygon.Triangles.Clear();
            var points = polygon.Points;
            int n = points.Count;
            if (n < 3) return;

            double area = 0, minX = double.MaxValue, minY = double.MaxValue, maxX = double.MinValue, maxY = double.MinValue;
            for (int i = 0; i < n; i++)
            {
                var p = points[i];
                var q = points[(i + 1) % n];
                area += p.X * q.Y - q.X * p.Y;
                minX = Math.Min(minX, p.X); maxX = Math.Max(maxX, p.X);
                minY = Math.Min(minY, p.Y); maxY = Math.Max(maxY, p.Y);
            }
            // Turns are measured as if the polygon were counter-clockwise.
            double sign = area < 0 ? -1 : 1;
            // Distances below eps count as zero: the points often come from floats, good to about
            // one part in ten million of their size.
            double size = Math.Max(Math.Max(maxX - minX, maxY - minY), Math.Max(Math.Max(Math.Abs(minX), Math.Abs(maxX)), Math.Max(Math.Abs(minY), Math.Abs(maxY))));
            double eps = 1e-7 * size;

            var ring = new List<int>(n);
            for (int i = 0; i < n; i++) ring.Add(i);
            int start = 0;
            while (ring.Count > 3)
            {
                int ear = FindEar(points, ring, start, sign, eps);
                int m = ring.Count;
                AddTriangle(polygon, points[ring[(ear + m - 1) % m]], points[ring[ear]], points[ring[(ear + 1) % m]], sign);
                ring.RemoveAt(ear);
                start = ear == 0 ? 0 : ear - 1;
            }
            AddTriangle(polygon, points[ring[0]], points[ring[1]], points[ring[2]], sign);
        }

        static void AddTriangle(Polygon polygon, PolygonPoint a, PolygonPoint b, PolygonPoint c, double sign)
        {
            polygon.Triangles.Add(sign > 0 ? new DelaunayTriangle(a, b, c) : new DelaunayTriangle(a, c, b));
        }

        // The corner to cut off next: a proper ear if there is one, else the flattest corner (no area
        // lost), else (the polygon is not simple) the most convex one.
        static int FindEar(IList<PolygonPoint> points, List<int> ring, int start, double sign, double eps)
        {
            int m = ring.Count;
            for (int k = 0; k < m; k++)
            {
                int i = (start + k) % m;
                if (IsEar(points, ring, i, sign, eps)) return i;
            }
            int flattest = 0, mostConvex = 0;
            double flattestHeight = double.MaxValue, mostConvexHeight = double.MinValue;
            for (int i = 0; i < m; i++)
            {
                double height = Height(points[ring[(i + m - 1) % m]], points[ring[i]], points[ring[(i + 1) % m]], sign);
                if (Math.Abs(height) < flattestHeight) { flattestHeight = Math.Abs(height); flattest = i; }
                if (height > mostConvexHeight) { mostConvexHeight = height; mostConvex = i; }
            }
            return flattestHeight <= 100 * eps ? flattest : mostConvex;
        }

        // A corner that turns left (counter-clockwise sense) whose triangle holds no other point of the
        // ring, not even on its edges (points lying on the corner's own three points excepted).
        static bool IsEar(IList<PolygonPoint> points, List<int> ring, int i, double sign, double eps)
        {
            int m = ring.Count;
            var a = points[ring[(i + m - 1) % m]];
            var b = points[ring[i]];
            var c = points[ring[(i + 1) % m]];
            if (Height(a, b, c, sign) <= eps) return false;
            for (int k = 0; k < m; k++)
            {
                if (k == i || k == (i + m - 1) % m || k == (i + 1) % m) continue;
                var p = points[ring[k]];
                if (Near(p, a, eps) || Near(p, b, eps) || Near(p, c, eps)) continue;
                if (Side(a, b, p, sign) >= -eps && Side(b, c, p, sign) >= -eps && Side(c, a, p, sign) >= -eps) return false;
            }
            return true;
        }

        // How far b stands to the left of the line from a to c (negative: to the right).
        static double Height(PolygonPoint a, PolygonPoint b, PolygonPoint c, double sign)
        {
            return Side(c, a, b, sign);
        }

        // Distance of p to the left of the line from a to b; 0 when a and b meet.
        static double Side(PolygonPoint a, PolygonPoint b, PolygonPoint p, double sign)
        {
            double dx = b.X - a.X, dy = b.Y - a.Y;
            double length = Math.Sqrt(dx * dx + dy * dy);
            if (length == 0) return 0;
            return sign * (dx * (p.Y - a.Y) - dy * (p.X - a.X)) / length;
        }

        static bool Near(PolygonPoint p, PolygonPoint q, double eps)
        {
            return Math.Abs(p.X - q.X) <= eps && Math.Abs(p.Y - q.Y) <= eps;
        }
    }
}
