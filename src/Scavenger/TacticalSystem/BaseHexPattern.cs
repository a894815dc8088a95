/*
 * Hex patterns stored as Unity ScriptableObjects. The base returns a fixed list, and subclasses
 * override GetHexes to compute shapes. GetRangedHexes pairs each hex with its axial distance from
 * the origin and sorts them nearest first.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Scavenger.TacticalSystem{
    public struct RangeHex{
        public Vector2 hex;
        public int range;

        public RangeHex(int range, Vector2 hex){
            this.range = range;
            this.hex = hex;
        }
    }
    public class BaseHexPattern : ScriptableObject{
        protected List<Vector2> pattern=new List<Vector2>();

        public virtual void SetHexPattern(List<Vector2> pattern){
            // The pattern is copied, so later changes to the caller's list don't affect it.
            this.pattern = pattern.ToList();
        }

        /// <summary>
        /// Ignores origin and rotation, and returns the stored list itself, so changes made by a
        /// caller alter the pattern.
        /// </summary>
        public virtual List<Vector2> GetHexes(Vector2 origin, int rotation){
            return pattern;
        }
        public virtual List<RangeHex> GetRangedHexes(Vector2 origin, int rotation){
            List<RangeHex> result = new List<RangeHex>();
            foreach(Vector2 relative in GetHexes(origin, rotation)){
                result.Add(new RangeHex(HexGrid.GetAxialDistance(origin, relative), relative));
            }
            // List.Sort is not stable, so hexes at equal range may come out in any order.
            result.Sort((RangeHex x, RangeHex y)=> x.range.CompareTo(y.range));
            return result;
        }
    }
}
