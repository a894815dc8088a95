/*
 * Line tests 2D segments for crossing, and Mesh gathers geometry in lists that ApplyToMesh copies
 * into a UnityEngine.Mesh. 2D input is placed on the X/Z plane at height 0. Vertices go through
 * AddVertex, which reuses the index of a repeated position while shareVertices is set, and each
 * triangle appends three indices. colors is indexed like vertices, and triangleCenters keys each
 * triangle by centroid so a call with triangleExists recolours it instead of adding one.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace Scavenger.Tools
{

    public class Line
    {
        /// <summary>
        /// For collinear points, this is true when k lies between i and j on both axes.
        /// </summary>
        private static bool IsOnSegment(float xi, float yi, float xj, float yj, float xk, float yk)
        {
            return (xi <= xk || xj <= xk) && (xk <= xi || xk <= xj) &&
                   (yi <= yk || yj <= yk) && (yk <= yi || yk <= yj);
        }

        private static int ComputeDirection(float xi, float yi, float xj, float yj, float xk, float yk)
        {
            // Sign of the cross product: which side of line i-j point k lies on, or 0 when
            // collinear.
            float a = (xk - xi) * (yj - yi);
            float b = (xj - xi) * (yk - yi);
            return a < b ? -1 : a > b ? 1 : 0;
        }

        private static bool DoLineSegmentsIntersect(float x1, float y1, float x2, float y2, float x3, float y3, float x4, float y4)
        {
            // Segments cross when each one's ends straddle the other's line; the collinear cases
            // count touching or overlapping ends.
            int d1 = ComputeDirection(x3, y3, x4, y4, x1, y1);
            int d2 = ComputeDirection(x3, y3, x4, y4, x2, y2);
            int d3 = ComputeDirection(x1, y1, x2, y2, x3, y3);
            int d4 = ComputeDirection(x1, y1, x2, y2, x4, y4);
            return (((d1 > 0 && d2 < 0) || (d1 < 0 && d2 > 0)) &&
                    ((d3 > 0 && d4 < 0) || (d3 < 0 && d4 > 0))) ||
                   (d1 == 0 && IsOnSegment(x3, y3, x4, y4, x1, y1)) ||
                   (d2 == 0 && IsOnSegment(x3, y3, x4, y4, x2, y2)) ||
                   (d3 == 0 && IsOnSegment(x1, y1, x2, y2, x3, y3)) ||
                   (d4 == 0 && IsOnSegment(x1, y1, x2, y2, x4, y4));
        }

        public static bool GetIntersection(Vector2 p0, Vector2 p1, Vector2 p2, Vector2 p3, out Vector2 i)
        {
            float s1_x = p1.x - p0.x;     float s1_y = p1.y - p0.y;
            float s2_x = p3.x - p2.x;     float s2_y = p3.y - p2.y;

            // t runs along p0-p1 and s along p2-p3. (0,0)-(2,2) against (0,2)-(2,0) gives both 0.5
            // and the point (1, 1). Parallel segments zero the denominator, leaving s and t
            // infinite or NaN, so the range check fails.
            float s = (-s1_y * (p0.x - p2.x) + s1_x * (p0.y - p2.y)) / (-s2_x * s1_y + s1_x * s2_y);
            float t = (s2_x * (p0.y - p2.y) - s2_y * (p0.x - p2.x)) / (-s2_x * s1_y + s1_x * s2_y);

            if (s >= 0 && s <= 1 && t >= 0 && t <= 1)
            {
                i.x = p0.x + (t * s1_x);
                i.y = p0.y + (t * s1_y);
                return true;
            }

            i.x = 0;             i.y = 0;
            return false;
        }

    }

    

    public class Mesh
    {
        public List<Vector3> vertices;
        /// <summary>
        /// Maps a position to its index, so a repeated position gets its earlier index; filled only
        /// while shareVertices is true.
        /// </summary>
        public Dictionary<Vector3, int> verticesTable;

        public List<Vector3> normals;

        public List<int> triangles;

        public List<Color> colors;

        public List<Vector2> uvs;

        /// <summary>
        /// Maps a centroid to its triangle index. Two triangles with the same centroid share one
        /// entry, and the later one wins.
        /// </summary>
        public Dictionary<Vector3, int> triangleCenters;

        public bool shareVertices = true;

        public Mesh()
        {
            vertices = new List<Vector3>();
            verticesTable = new Dictionary<Vector3, int>();
            normals = new List<Vector3>();
            triangles = new List<int>();
            colors = new List<Color>();
            uvs = new List<Vector2>();
            triangleCenters = new Dictionary<Vector3, int>();
        }

        public void FakeUVs()
        {
            // Appends one entry per vertex, so it belongs after the last vertex is added and only
            // once, keeping uvs as long as vertices; SetUVsByVertex appends the same way.
            for(int i = 0; i < vertices.Count; i++)
            {
                uvs.Add(Vector2.zero);
            }
        }

        public void SetUVsByVertex()
        {
            for (int i = 0; i < vertices.Count; i++)
            {
                uvs.Add(new Vector2(vertices[i].x, vertices[i].z));
            }
        }

        public bool IsClockWise(Vector2[] p)
        {
            // Counts turn signs at each corner; ties and collinear points count as clockwise. (0,
            // 0), (1, 0), (0, 1) turns positive at every corner, so it returns false.
            int sum = 0;
            for (int i = 0, n = p.Length; i < n; i++)
            {
                int iP1 = (i + 1) % n;
                int iP2 = (i + 2) % n;

                double dif = ((p[iP1].x - p[i].x) * (p[iP2].y - p[iP1].y)) - ((p[iP1].y - p[i].y) * (p[iP2].x - p[iP1].x));

                if (dif < 0)
                {
                    sum -= 1;
                }
                else if (dif > 0)
                {
                    sum += 1;
                }
            }

            if (sum > 0) return false;
            else if (sum < 0) return true;
            return true;
        }

        public void ApplyToMesh(UnityEngine.Mesh m)
        {
            // Clearing first lets a shorter vertex array be assigned without old triangles
            // indexing past its end.
            m.Clear();
            m.vertices = vertices.ToArray();
            m.normals = normals.ToArray();
            m.triangles = triangles.ToArray();
            m.colors = colors.ToArray();
            m.uv = uvs.ToArray();
            m.RecalculateNormals();
            m.RecalculateBounds();
        }

        public int AddVertex(Vector3 vertex)
        {
            int index = -1;
            int i;
            // With shareVertices false, each call appends a new vertex; -1 marks that no earlier
            // index was found.
            if (shareVertices && verticesTable.TryGetValue(vertex, out i))
            {
                index = i;
            }
            if(index == -1)
            {
                vertices.Add(vertex);
                index = vertices.Count - 1;
                if (shareVertices)
                {
                    verticesTable.Add(vertex, index);
                }
            }
            return index;
        }

        public int DrawPoint(Vector2 point, Color color, bool triangleExists=false, float size = 200)
        {
            // The apex is at +size in z and the base corners are at ±size in x and -size in z, all
            // at height 0.
            int point1 = AddVertex(new Vector3(point.x, 0, point.y + size));
            int point2 = AddVertex(new Vector3(point.x + size, 0, point.y - size));
            int point3 = AddVertex(new Vector3(point.x - size, 0, point.y - size));
            if (!triangleExists)
            {
                triangles.Add(point1);
                triangles.Add(point2);
                triangles.Add(point3);
            }

            // A new vertex's index equals colors.Count while colors keeps pace with vertices, so
            // Add fills that slot; a shared vertex is recoloured in place.
            if (colors.Count > point1)
            {
                colors[point1] = color;
            }
            else
            {
                colors.Add(color);
            }

            if (colors.Count > point2)
            {
                colors[point2] = color;
            }
            else
            {
                colors.Add(color);
            }
            if (colors.Count > point3)
            {
                colors[point3] = color;
            }
            else
            {
                colors.Add(color);
            }

            // Index of the last triangle in the list, which is this marker's only when one was
            // added; no centroid is recorded.
            return (triangles.Count - 3) / 3;
        }

        public void DrawPolygon(List<Vector2> points, Color color)
        {
            Polygon p = new Polygon(points.ToArray());
            List<Vector2> t = p.GetTriangles();
            for(int i = 0; i < t.Count; i+=3)
            {
                Draw2DTriangle(t[i], t[i + 1], t[i + 2], color, color, color);
            }
        }

        public int Draw2DTriangle(Vector2 p1, Vector2 p2, Vector2 p3)
        {
            return Draw2DTriangle(p1, p2, p3, Color.black, Color.black, Color.black);
        }

        public int Draw2DTriangle(Vector2 p1, Vector2 p2, Vector2 p3, Color color1, Color color2, Color color3, bool triangleExists=false)
        {
            // When IsClockWise returns false, the second and third corners swap along with their
            // colours, so non-degenerate triangles are all stored clockwise by that test.
            return !IsClockWise(new Vector2[] { p1, p2, p3 }) ? DrawTriangle(new Vector3(p1.x, 0, p1.y), new Vector3(p3.x, 0, p3.y), new Vector3(p2.x, 0, p2.y), color1, color3, color2, triangleExists): DrawTriangle(new Vector3(p1.x, 0, p1.y), new Vector3(p2.x, 0, p2.y), new Vector3(p3.x, 0, p3.y), color1, color2, color3, triangleExists);
        }


        public int DrawTriangle(Vector3 p1, Vector3 p2, Vector3 p3)
        {
            return DrawTriangle(p1, p2, p3, Color.black, Color.black, Color.black);
        }

        public int DrawTriangle(Vector3 p1, Vector3 p2, Vector3 p3, Color color1, Color color2, Color color3, bool triangleExists=false)
        {
            int point1;
            int point2;
            int point3;
            int index;
            if (triangleExists)
            {
                // The centroid must match a triangle drawn earlier from these exact positions, or
                // the dictionary lookup throws; nothing is appended.
                index = triangleCenters[(p1 + p2 + p3) / 3f];
                point1 = triangles[index * 3];
                point2 = triangles[index * 3 + 1];
                point3 = triangles[index * 3 + 2];
            }
            else
            {
                point1 = AddVertex(p1);
                point2 = AddVertex(p2);
                point3 = AddVertex(p3);
                triangles.Add(point1);
                triangles.Add(point2);
                triangles.Add(point3);
                index = (triangles.Count - 3) / 3;
                triangleCenters[(p1 + p2 + p3) / 3f] = index;
            }

            // These grow colors only for fresh vertices at its end. The assignments below then
            // recolour all three corners, which also affects other triangles sharing them.
            if (colors.Count <= point1)
            {
                colors.Add(color1);
            }
            if (colors.Count <= point2)
            {
                colors.Add(color2);
            }
            if (colors.Count <= point3)
            {
                colors.Add(color3);
            }

            colors[point1] = color1;
            colors[point2] = color2;
            colors[point3] = color3;

            // For example, 2 for the third triangle, when triangles holds 9 indices.
            return index;
        }
    }
}
