/*
 * Turns a set of hexes into a spline that follows the outside of the set, then has the path mesh
 * builder rebuild its mesh. SetHexes replaces the set and runs Update at once, so CachedHexRange
 * can copy splineBuilder.Mesh right after the call. The walk circles each hex from a start side,
 * adds offset points for sides that face hexes outside the set, and steps into the first neighbour
 * inside it.
 */
using Scavenger.Tools;
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class HexAreaVectorLineCurvy : MonoBehaviour {
    public CurvySpline spline;
    public SplinePathMeshBuilder splineBuilder;
    public float segmentPerNode = 5f;
    /// <summary>
    /// Scales the even-indexed point offsets; distPoint scales the odd-indexed ones.
    /// </summary>
    public float dist = .48f;
    public float distPoint = .48f;
    /// <summary>
    /// Tested with List.Contains for every side of every visited hex, so each test is linear in the
    /// size of the set.
    /// </summary>
    public List<Vector2> hexes = new List<Vector2>();

    /// <summary>
    /// Hex of the first exposed side in the current walk; together with firstSideHexSide it detects
    /// a closed loop.
    /// </summary>
    protected Vector2 firstSideHex;
    protected List<Vector3> hexPointPositions = new List<Vector3>();
    protected List<Vector3> hexOutlinePoints = new List<Vector3>();
    public bool doUpdate = true;
    public HexAreaVectorDrawTypes pointDrawMode = HexAreaVectorDrawTypes.Both;

    protected void SetPointPositions() {
        hexPointPositions.Clear();
        // evens = midside //odds = corners
        hexPointPositions.Add(HexGrid.AxialToWorld(HexGrid.CubeDirectionToAxial(new Vector3(dist, dist))) + new Vector3(0f, 3f, 0f)); // A
        hexPointPositions.Add(HexGrid.AxialToWorld(HexGrid.CubeDirectionToAxial(new Vector3(distPoint, 0f))) + new Vector3(0f, 3f, 0f)); // B
        hexPointPositions.Add(HexGrid.AxialToWorld(HexGrid.CubeDirectionToAxial(new Vector3(dist, 0, dist))) + new Vector3(0f, 3f, 0f)); // C
        hexPointPositions.Add(HexGrid.AxialToWorld(HexGrid.CubeDirectionToAxial(new Vector3(0, 0, distPoint))) + new Vector3(0f, 3f, 0f)); // D
        hexPointPositions.Add(HexGrid.AxialToWorld(HexGrid.CubeDirectionToAxial(new Vector3(0, -dist, dist))) + new Vector3(0f, 3f, 0f)); // E
        hexPointPositions.Add(HexGrid.AxialToWorld(HexGrid.CubeDirectionToAxial(new Vector3(0, -distPoint, 0))) + new Vector3(0f, 3f, 0f)); // F
        hexPointPositions.Add(HexGrid.AxialToWorld(HexGrid.CubeDirectionToAxial(new Vector3(-dist, -dist))) + new Vector3(0f, 3f, 0f)); // G
        hexPointPositions.Add(HexGrid.AxialToWorld(HexGrid.CubeDirectionToAxial(new Vector3(-distPoint, 0f))) + new Vector3(0f, 3f, 0f)); // H
        hexPointPositions.Add(HexGrid.AxialToWorld(HexGrid.CubeDirectionToAxial(new Vector3(-dist, 0, -dist))) + new Vector3(0f, 3f, 0f)); // I
        hexPointPositions.Add(HexGrid.AxialToWorld(HexGrid.CubeDirectionToAxial(new Vector3(0, 0, -distPoint))) + new Vector3(0f, 3f, 0f)); // J
        hexPointPositions.Add(HexGrid.AxialToWorld(HexGrid.CubeDirectionToAxial(new Vector3(0, dist, -dist))) + new Vector3(0f, 3f, 0f)); // K
        hexPointPositions.Add(HexGrid.AxialToWorld(HexGrid.CubeDirectionToAxial(new Vector3(0, distPoint))) + new Vector3(0f, 3f, 0f)); // L
        // Repeats the first entry so lastDrawnSide * 2 + 2 is valid when the last side is 5.
        hexPointPositions.Add(HexGrid.AxialToWorld(HexGrid.CubeDirectionToAxial(new Vector3(dist, dist))) + new Vector3(0f, 3f, 0f)); // A
    }

    public void SetHexes(Vector2[] hexes) {
        this.hexes.Clear();
        this.hexes.AddRange(hexes);
        doUpdate = true;
        // Calling Update here builds the spline before returning instead of waiting for the next
        // frame.
        Update();
    }

    void Update() {
        // An empty set leaves the previous spline untouched.
        if (doUpdate && hexes.Count > 0) {
            doUpdate = false;
            SetPointPositions();
            spline.Clear();
            hexOutlinePoints.Clear();
            // Reset before each walk, because a stale side left from the last walk could end the
            // new one on its first step.
            firstSideHexSide = -1;

            // Only the region connected to hexes[0] is traced; hexes that can't be reached through
            // neighbours in the set are left out.
            WalkHex(hexes[0], 0);
            foreach (var point in hexOutlinePoints) {
                var node = spline.Add(null, false);
                node.transform.position = point;
            }
            spline.RefreshImmediately();
            splineBuilder.enabled = true;
            splineBuilder.Refresh();
        }
    }

    protected int firstSideHexSide = -1;

    /// <summary>
    /// This begins at startSide to try to prevent walking the wrong directions.
    /// </summary>
    /// <param name="hex">Hex.</param>
    /// <param name="startSide">Start side.</param>
    protected void WalkHex(Vector2 hex, int startSide) {        
        var neighbors = HexGrid.AxialNeighbors(hex);
        int lastDrawnSide = -1;
        // Go in a circle, starting with startSide
        for (int i = startSide; i < startSide + 6; i++) {
            // To get around 6, the modulus operator is in use so it will always be
            // between 0 and 5 like so: 6 % 6 = 0, 7 % 6 = 1, etc...
            int curSide = i % 6;
            if (firstSideHexSide == curSide && firstSideHex == hex) {
                return;
            }
            var hexPos = HexGrid.AxialToWorld(hex);
            // Every mode except MiddleSides adds the even-indexed point, and every mode except
            // Corners adds the odd-indexed one.
            if (!hexes.Contains(neighbors[curSide])) {
               if(pointDrawMode != HexAreaVectorDrawTypes.MiddleSides)
                    hexOutlinePoints.Add(hexPos + hexPointPositions[curSide * 2]); // evens = midside //odds = corners
               if(pointDrawMode != HexAreaVectorDrawTypes.Corners)
                    hexOutlinePoints.Add(hexPos + hexPointPositions[curSide * 2 + 1]);
                lastDrawnSide = curSide;
                if(firstSideHexSide == -1) {
                    firstSideHexSide = curSide;
                    firstSideHex = hex;
                }
            } else {
                // Before stepping into a neighbour inside the set, adds the even point after the
                // last drawn side; side 5 reads index 12.
                if (lastDrawnSide != -1) {
                    if (pointDrawMode != HexAreaVectorDrawTypes.MiddleSides) {
                        hexOutlinePoints.Add(hexPos + hexPointPositions[lastDrawnSide * 2 + 2]); // evens = midside //odds = corners
                    }
                }
                    /*
                 1 0
                2 x 5
                 3 4
                 */
                WalkHex(neighbors[curSide], (lastDrawnSide + 5) % 6);
                // Returns after the recursive call so this hex's remaining sides are not walked.
                return;
            }
        }
    }
}
