using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Caches outline meshes in static dictionaries shared by every instance, so they persist across
/// scenes until cleared.
/// </summary>
public class CachedHexRange : MonoBehaviour {

    // Cache list so we can reuse the same meshes
    public static Dictionary<int, Mesh> rangeMeshes = new Dictionary<int, Mesh>();
    public static Dictionary<int, Mesh> movementMeshes = new Dictionary<int, Mesh>();
    public static Dictionary<int, Mesh> hexSetMeshes = new Dictionary<int, Mesh>();
    // The vector line creator we also use for moving
    public HexAreaVectorLineCurvy vectorLineCreator;

    public MeshFilter meshFilter;

    // Render a base mesh with no material, given a center and a range
    public void RenderRange(Vector2 center, int range) {
        int key = HashHelper.GetHashCode(new[] { center.x, center.y, range });
        if (!rangeMeshes.ContainsKey(key)) {
            vectorLineCreator.SetHexes(HexGrid.AxialRange(center, range).ToArray());
            rangeMeshes.Add(key, (Mesh)Instantiate(vectorLineCreator.splineBuilder.Mesh));
        }
        meshFilter.mesh = rangeMeshes[key];
    }

    // Renders a base mehs with no material, given a path
    public void RenderMovement(HexMovement hexMovement) {
        if (!movementMeshes.ContainsKey(hexMovement.GetContentHashCode())) {
            vectorLineCreator.SetHexes(hexMovement.GetAxialHexes());
            // Force refresh CPU side
            vectorLineCreator.spline.RefreshImmediately();
            vectorLineCreator.splineBuilder.enabled = true;
            vectorLineCreator.splineBuilder.Refresh();
            // Instantiated so the cached mesh is not overwritten when the builder runs again.
            movementMeshes.Add(hexMovement.GetContentHashCode(), (Mesh)Instantiate(vectorLineCreator.splineBuilder.Mesh));
        }
        meshFilter.mesh = movementMeshes[hexMovement.GetContentHashCode()];
    }

    public void RenderHexes(List<Vector2> hexes) {
        int key = HashHelper.GetHashCode(hexes);
        if (!hexSetMeshes.ContainsKey(key)) {
            vectorLineCreator.SetHexes(hexes.ToArray());
            hexSetMeshes.Add(key, (Mesh)Instantiate(vectorLineCreator.splineBuilder.Mesh));
        }
        meshFilter.mesh = hexSetMeshes[key];
    }
}
