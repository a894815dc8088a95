/*
 * Picks every hex within endRange of the origin and ignores rotation. If startRange is above zero,
 * the hexes returned for startRange are removed, which leaves a ring.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Scavenger.TacticalSystem{
    public class RangeHexPattern : BaseHexPattern{
        public int startRange=0;
        public int endRange=1;

        public override List<Vector2> GetHexes(Vector2 origin, int rotation)
        {
            if(startRange == 0) return HexGrid.AxialRange(origin, endRange);

            List<Vector2> isNotOuter = HexGrid.AxialRange(origin, startRange);
            // Except also removes duplicates and keeps the outer list's order.
            return HexGrid.AxialRange(origin, endRange).Except(isNotOuter).ToList();
        }
    }
}
