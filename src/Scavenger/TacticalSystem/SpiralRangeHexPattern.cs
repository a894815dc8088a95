/*
 * Like RangeHexPattern, but the hexes come in the spiral order that AxialRangeSpiral gives for the
 * rotation.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Scavenger.TacticalSystem{
    public class SpiralRangeHexPattern : RangeHexPattern{
        public override List<Vector2> GetHexes(Vector2 origin, int rotation)
        {
            if(startRange == 0) return HexGrid.AxialRangeSpiral(origin, endRange, rotation);
            
            List<Vector2> spiral = HexGrid.AxialRangeSpiral(origin, endRange, rotation);
            List<Vector2> isNotOuter = HexGrid.AxialRange(origin, startRange);
            // Except keeps the spiral order of the remaining hexes, so the inner removal leaves
            // the order intact.
            return spiral.Except(isNotOuter).ToList();
        }
    }
}
