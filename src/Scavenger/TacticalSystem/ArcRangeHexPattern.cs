/*
 * Picks the hexes in a rotated arc of arcDegrees out to endRange around the origin. If startRange
 * is above zero, the hexes AxialRange returns for startRange are removed, which leaves a band.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Scavenger.TacticalSystem{
    public class ArcRangeHexPattern : RangeHexPattern{
        public float arcDegrees = 60;
        public override List<Vector2> GetHexes(Vector2 origin, int rotation)
        {
            if(startRange == 0) return HexGrid.AxialRangeArc(origin, endRange, rotation, arcDegrees);

            List<Vector2> arc = HexGrid.AxialRangeArc(origin, endRange, rotation, arcDegrees);
            List<Vector2> isNotOuter = HexGrid.AxialRange(origin, startRange);
            return arc.Except(isNotOuter).ToList();
        }
    }
}
