using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A path of axial hexes.
/// </summary>
public class HexMovement {
    public List<Vector2> hexes = new List<Vector2>();

    public Vector2[] GetAxialHexes() {
        return hexes.ToArray();
    }

    public int GetContentHashCode() {
        return HashHelper.GetHashCode(hexes);
    }
}
