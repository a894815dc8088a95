using System.Collections.Generic;
using Poly2Tri;
using UnityEngine;

namespace Scavenger {
	/// <summary>
	/// A simple polygon in the plane, either winding; triangulated by Poly2Tri.
	/// </summary>
	public class Polygon {
		public Vector2[] points;

		public Polygon(Vector2[] points) {
			this.points = points;
		}

		/// <summary>
		/// Three points per triangle, n - 2 triangles for n points.
		/// </summary>
		public List<Vector2> GetTriangles() {
			var outline = new List<PolygonPoint>();
			foreach (var point in points) {
				outline.Add(new PolygonPoint(point.x, point.y));
			}
			var polygon = new Poly2Tri.Polygon(outline);
			P2T.Triangulate(polygon);
			var triangles = new List<Vector2>();
			foreach (var triangle in polygon.Triangles) {
				for (int i = 0; i < 3; i++) {
					triangles.Add(new Vector2((float)triangle.Points[i].X, (float)triangle.Points[i].Y));
				}
			}
			return triangles;
		}
	}
}
