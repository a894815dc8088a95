/*
 * Builds a vision mesh from the hexes the actors can see, and moves scene objects between the
 * Vision and NoVision layers. A tick event or AddActor sets needsUpdate. The next Update merges
 * every actor's vision range into visionHexes, walks the edge of that area from each actor into a
 * polygon, triangulates each polygon with Poly2Tri and writes the triangles with UVs into
 * targetMesh. It then rechecks object visibility; the offsets built in Start must exist before any
 * walk reads them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Scavenger.Tools;
using Poly2Tri;
using UnityEngine;

/// <summary>
/// This is used to render what map tiles should be visable and what shouldn't be and generalously whats NOT a part of the tile.
/// </summary>
public class GroundRenderMesh : MonoBehaviour {
    public MeshFilter targetMesh;
    /// <summary>
    /// Chooses which offset points each exposed side adds to an outline; see WalkOutline.
    /// </summary>
    public FogRendererMeshDrawTypes pointDrawMode;
    public List<HexObject> actors = new List<HexObject>();
    public bool needsUpdate = true;
    /// <summary>
    /// Scales the even-indexed offsets; midDist scales the odd-indexed ones.
    /// </summary>
    public float dist = 0.33333f;
    public float midDist = 0.33333f;

    /// <summary>
    /// Map width used for UVs: x = -meshDimensions/2 maps to 0 and x = +meshDimensions/2 maps to 2.
    /// </summary>
    public float meshDimensions = 10000f;

    /// <summary>
    /// Thirteen offsets, two per side plus a repeat of the first, so index lastDrawnSide * 2 + 2
    /// stays valid for side 5.
    /// </summary>
    protected List<Vector3> hexCornerOffsets = new List<Vector3>();
    protected List<List<PolygonPoint>> hexOutlines = new List<List<PolygonPoint>>();
    protected HashSet<Vector2> visionHexes = new HashSet<Vector2>();
    protected HashSet<Vector2> visionHoles = new HashSet<Vector2>();

    /// <summary>
    /// Hexes where some walk has begun an exposed side. All actors' walks share it within one
    /// rebuild, so an edge that is already traced is not traced again.
    /// </summary>
    protected HashSet<Vector2> sideHexes = new HashSet<Vector2>();
    /// <summary>
    /// Side and hex of the first exposed side in the current walk; meeting them again closes the
    /// outline. -1 means the walk has not reached an edge yet.
    /// </summary>
    protected Vector2 firstSideHex;
    protected int firstSideHexSide = -1;

    private void Start() {
        InitHexCornerOffsets();
        InitHideAllTheThings();
        // Both tick start and tick finish trigger a rebuild.
        HexSpace.instance.TickStart += TickSubTick;
        HexSpace.instance.TickFinish += TickSubTick;
    }

    private void OnDestroy() {
        // Unsubscribing keeps HexSpace from calling into a destroyed component.
        HexSpace.instance.TickStart -= TickSubTick;
        HexSpace.instance.TickFinish -= TickSubTick;
    }

    private void Update() {
        if (needsUpdate) {
            var mesh = new Scavenger.Tools.Mesh();
            // Vision hexes must be rebuilt before the outlines, since the walk tests neighbours
            // against them.
            UpdateVisionHexes();
			GetHexOutlines();
		    foreach (var outline in hexOutlines) {
		        var p2t = new Polygon(outline);
		        P2T.Triangulate(p2t);
		        foreach (var tri in p2t.Triangles) {
		            // Outline points are (world x, -world z), so the triangles lie in the mesh's
		            // XY plane.
		            mesh.DrawTriangle(
                        new Vector3((float)tri.Points[0].X, (float) tri.Points[0].Y),
                        new Vector3((float)tri.Points[1].X, (float) tri.Points[1].Y),
                        new Vector3((float)tri.Points[2].X, (float) tri.Points[2].Y));
		        }
		    }
            foreach (Vector3 v in mesh.vertices) {
                mesh.uvs.Add(new Vector2(v.x + meshDimensions / 2f, v.y + meshDimensions / 2f) / meshDimensions * 2f);
            }
            mesh.ApplyToMesh(targetMesh.mesh);

            needsUpdate = false;
            UpdateHexObjectVisibility();
        }
    }

    public void TickSubTick() {
        needsUpdate = true;
    }

    public void InitHideAllTheThings() {
        foreach (var actor in HexSpace.instance.objects) {
            // Starts every object hidden, children included, until a rebuild shows the ones in
            // range.
            if (actor.gameObject.layer != LayerMask.NameToLayer("NoVision"))
                MoveToLayer(actor.transform, LayerMask.NameToLayer("NoVision"));
        }
    }

    public void UpdateHexObjectVisibility() {
        foreach (var actor in actors) {
            // Every vision actor is itself shown regardless of range.
            if (actor.gameObject != null && actor.gameObject.layer != LayerMask.NameToLayer("Vision"))
                MoveToLayer(actor.gameObject.transform, LayerMask.NameToLayer("Vision"));
        }
        foreach (var actor in HexSpace.instance.objects) {
            bool show = false;
            foreach (var visionActor in actors) {
                // An object is shown when any actor is within that actor's vision range, so
                // distance 3 with visionRange 3 counts as visible. With no actors, nothing is
                // shown.
                show = HexGrid.GetAxialDistance(visionActor.hexPos, actor.hexPos) <= visionActor.visionRange;

                if (show)
                    break;
            }

            if (show) {
                if (actor.gameObject.layer != LayerMask.NameToLayer("Vision"))
                    MoveToLayer(actor.transform, LayerMask.NameToLayer("Vision"));
            } else if (actor.gameObject.layer != LayerMask.NameToLayer("NoVision"))
                MoveToLayer(actor.transform, LayerMask.NameToLayer("NoVision"));
        }
    }

    /// <summary>
    /// Recurses through all descendants so child renderers follow the root's layer.
    /// </summary>
    private void MoveToLayer(Transform root, int layer) {
        root.gameObject.layer = layer;
        foreach (Transform child in root) {
            MoveToLayer(child, layer);
        }
    }

    public void AddActor(HexObject actor) {
        actors.Add(actor);
        needsUpdate = true;
    }

    protected void InitHexCornerOffsets() {
        hexCornerOffsets.Clear();
        // evens = midside //odds = corners
        hexCornerOffsets.Add(HexGrid.AxialToWorld(HexGrid.CubeDirectionToAxial(new Vector3(dist, dist))) + new Vector3(0f, 3f, 0f)); // A
        hexCornerOffsets.Add(HexGrid.AxialToWorld(HexGrid.CubeDirectionToAxial(new Vector3(midDist, 0f))) + new Vector3(0f, 3f, 0f)); // B
        hexCornerOffsets.Add(HexGrid.AxialToWorld(HexGrid.CubeDirectionToAxial(new Vector3(dist, 0, dist))) + new Vector3(0f, 3f, 0f)); // C
        hexCornerOffsets.Add(HexGrid.AxialToWorld(HexGrid.CubeDirectionToAxial(new Vector3(0, 0, midDist))) + new Vector3(0f, 3f, 0f)); // D
        hexCornerOffsets.Add(HexGrid.AxialToWorld(HexGrid.CubeDirectionToAxial(new Vector3(0, -dist, dist))) + new Vector3(0f, 3f, 0f)); // E
        hexCornerOffsets.Add(HexGrid.AxialToWorld(HexGrid.CubeDirectionToAxial(new Vector3(0, -midDist))) + new Vector3(0f, 3f, 0f)); // F
        hexCornerOffsets.Add(HexGrid.AxialToWorld(HexGrid.CubeDirectionToAxial(new Vector3(-dist, -dist))) + new Vector3(0f, 3f, 0f)); // G
        hexCornerOffsets.Add(HexGrid.AxialToWorld(HexGrid.CubeDirectionToAxial(new Vector3(-midDist, 0f))) + new Vector3(0f, 3f, 0f)); // H
        hexCornerOffsets.Add(HexGrid.AxialToWorld(HexGrid.CubeDirectionToAxial(new Vector3(-dist, 0, -dist))) + new Vector3(0f, 3f, 0f)); // I
        hexCornerOffsets.Add(HexGrid.AxialToWorld(HexGrid.CubeDirectionToAxial(new Vector3(0, 0, -midDist))) + new Vector3(0f, 3f, 0f)); // J
        hexCornerOffsets.Add(HexGrid.AxialToWorld(HexGrid.CubeDirectionToAxial(new Vector3(0, dist, -dist))) + new Vector3(0f, 3f, 0f)); // K
        hexCornerOffsets.Add(HexGrid.AxialToWorld(HexGrid.CubeDirectionToAxial(new Vector3(0, midDist))) + new Vector3(0f, 3f, 0f)); // L
        hexCornerOffsets.Add(HexGrid.AxialToWorld(HexGrid.CubeDirectionToAxial(new Vector3(dist, dist))) + new Vector3(0f, 3f, 0f)); // A
    }

    protected void UpdateVisionHexes() {
        // Overlapping ranges merge, since the set keeps each hex once.
        visionHexes.Clear();
        foreach (var actor in actors) {
            visionHexes.UnionWith(HexGrid.AxialRange(actor.hexPos, actor.visionRange));
        }
    }

    protected void GetHexOutlines() {
        sideHexes.Clear();
        hexOutlines.Clear();
        // Each actor starts a walk at its own hex from side 0; only walks that return true give a
        // polygon.
        foreach (var actor in actors) {
            firstSideHex = actor.hexPos;
            firstSideHexSide = -1;
            var hexOutline = new List<PolygonPoint>();
            if (WalkOutline(hexOutline, actor.hexPos, 0)) 
                hexOutlines.Add(hexOutline);
        }
    }

    /// <summary>
    /// This begins at startSide to try to prevent walking the wrong directions.
    /// </summary>
    /// <param name="hexOutline">Hex outline.</param>
    /// <param name="hex">Hex.</param>
    /// <param name="startSide">Start side.</param>
    protected bool WalkOutline(List<PolygonPoint> hexOutline, Vector2 hex, int startSide) {
        // Steps around the current hex from startSide, and each exposed side adds points. The
        // first visible neighbour is entered by a recursive call that starts at side
        // (lastDrawnSide + 5) % 6, or 4 if nothing was drawn here, so stack depth grows with the
        // length of the outline.
        var neighbors = HexGrid.AxialNeighbors(hex);
        int lastDrawnSide = -1;
        // Go in a circle, starting with startSide
        for (int i = startSide; i < startSide + 6; i++) {
            // To get around 6, the modulus operator is in use so it will always be
            // between 0 and 5 like so: 6 % 6 = 0, 7 % 6 = 1, etc...
            int curSide = i % 6;
            if (firstSideHexSide == curSide && firstSideHex == hex) {
                return true;
            }
            var hexPos = HexGrid.AxialToWorld(hex);
            if (!visionHexes.Contains(neighbors[curSide])) {
                // Corners, Both and CornersAndMiddleSides add the even-indexed point for this
                // side; MiddleSides and Both add the odd-indexed one.
                if (pointDrawMode == FogRendererMeshDrawTypes.CornersAndMiddleSides ||
                   pointDrawMode == FogRendererMeshDrawTypes.Corners ||
                   pointDrawMode == FogRendererMeshDrawTypes.Both) {
                    var point = hexPos + hexCornerOffsets[curSide * 2]; // evens = midside //odds = corners
                    hexOutline.Add(new PolygonPoint(point.x, -point.z));
                }
                if (
                     pointDrawMode == FogRendererMeshDrawTypes.MiddleSides ||
                     pointDrawMode == FogRendererMeshDrawTypes.Both) {
                    var point = hexPos + hexCornerOffsets[curSide * 2 + 1];
                    hexOutline.Add(new PolygonPoint(point.x, -point.z));
                }
                // Add runs only for the first exposed side of this visit. If the hex was already
                // recorded before this walk found any edge, the walk has joined an outline traced
                // from another actor, and it is dropped.
                if (lastDrawnSide == -1 && !sideHexes.Add(hex) && firstSideHexSide == -1)
                    return false;
                lastDrawnSide = curSide;
                if (firstSideHexSide == -1) {
                    firstSideHexSide = curSide;
                    firstSideHex = hex;
                }
            } else {
                // Turning into a visible neighbour after drawing a side adds the next even point;
                // lastDrawnSide 5 reads index 12, the repeated first entry.
                if (lastDrawnSide != -1) {
                    if (pointDrawMode == FogRendererMeshDrawTypes.Corners ||
                        pointDrawMode == FogRendererMeshDrawTypes.Both) {
                        var point = hexPos + hexCornerOffsets[lastDrawnSide * 2 + 2]; // evens = midside //odds = corners
                        hexOutline.Add(new PolygonPoint(point.x, -point.z));
                    }
                }
                /*
                 1 0
                2 x 5
                 3 4
                 */
                return WalkOutline(hexOutline, neighbors[curSide], (lastDrawnSide + 5) % 6);
            }
        }
        // Reaching here means all six sides were exposed without closing, as for a hex with no
        // visible neighbours, and that still counts as a complete outline.
        return true;
    }
}
