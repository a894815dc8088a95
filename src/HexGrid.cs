/*
 * Converts hex positions between offset, axial, cube and world form on a pointy-top grid laid on
 * the X/Z plane, and builds hex lists for ranges, rings, spirals, arcs, lines and rotations. Axial
 * (x, y) becomes cube (x, y, -x - y). A separate cube direction form uses axes x = axial (1, 0), y
 * = (0, 1) and z = (1, -1), and AxialToCubeDirection normalises it when it is created. Rotation
 * indices 0 to 5 mean the same step in the neighbour table, the rotation helpers and the angle
 * helpers.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;


public class HexGrid
{
    /// <summary>
    /// hexHeight and hexWidth are computed from this once at type initialisation, so changing
    /// hexSize later leaves them as they were.
    /// </summary>
    public static float hexSize = 90;
    public static float hexHeight = hexSize * 2;
    /// <summary>
    /// About 155.88 for size 90. This is the spacing of neighbours within a row, while rows sit
    /// 0.75 of the height, 135, apart.
    /// </summary>
    public static float hexWidth = Mathf.Sqrt(3) / 2 * hexHeight;
    protected static Vector2[] rotationToAxialNeighborsMatrix = new Vector2[6] { new Vector2(1, 0), new Vector2(1, -1), new Vector2(0, -1), new Vector2(-1, 0), new Vector2(-1, 1), new Vector2(0, 1) };

    public static Vector3 OffsetToWorld(Vector2 hexOffsetPos)
    {
        // Odd rows shift right by half a width. The float remainder keeps its sign, so row -1
        // shifts left. Offset (1, 1) maps to about (233.8, 0, 135).
        return new Vector3(hexOffsetPos.x * hexWidth + hexOffsetPos.y % 2 * 0.5f * hexWidth, 0, hexOffsetPos.y * hexHeight * 0.75f);
    }

    public static Vector3 AxialToWorld(Vector2 hexPos)
    {
        // Each row adds half a width instead of alternating; axial (2, -2) maps to about (155.9,
        // 0, -270).
        return new Vector3(hexPos.x * hexWidth + hexPos.y * 0.5f * hexWidth, 0, hexPos.y * hexHeight * 0.75f);
    }

    public static Vector3 CubeToWorld(Vector3 pos)
    {
        return AxialToWorld(new Vector2(pos.x, pos.y));
    }

    public static Vector3 AxialToCube(Vector2 pos)
    {
        return new Vector3(pos.x, pos.y, -pos.x-pos.y);
    }

    public static Vector2 CubeToAxial(Vector3 pos)
    {
        return new Vector2(pos.x, pos.y);
    }

    public static Vector2 CubeDirectionToAxial(Vector3 pos)
    {
        // A z step is axial (1, -1), so cube direction (2, 0, 1) becomes axial (3, -1).
        return new Vector2(pos.x + pos.z, pos.y - pos.z);
    }

    public static Vector3 AxialToCubeDirection(Vector2 pos)
    {
        return NormalizeCubeDirection(new Vector3(pos.x, pos.y, 0));
    }

    public static float RotationToAngle(int rotation)
    {
        // Rotation 1 gives 150 and rotation 5 gives 30. The remainder keeps the sign, so -2 gives
        // -30.
        return ((90 + rotation*60) % 360);
    }

    public static int AngleToRotation(float angle)
    {
        // The result is not wrapped into 0 to 5: 150 gives 1 but 30 gives -1. RotationToAxial and
        // RotateCubeDirection wrap such values.
        return Mathf.RoundToInt((angle % 360 - 90) / 60);
    }

    public static int CubeDirectionToRotation(Vector3 direction)
    {
        // The first non-zero axis in the order +x, +y, +z, -x, -y, -z wins, so (1, 1, 0) gives 0;
        // a zero vector also gives 0.
        if(direction.x > 0)
        {
            return 0;
        } else if(direction.y > 0)
        {
            return 5;
        } else if (direction.z > 0)
        {
            return 1;
        } else if (direction.x < 0)
        {
            return 3;
        } else if (direction.y < 0)
        {
            return 2;
        } else if (direction.z < 0)
        {
            return 4;
        }
        return 0;
    }

    /// <summary>
    /// Weights each component's rotation by its size and divides by the magnitude; a zero vector
    /// divides by zero.
    /// </summary>
    public static float CubeDirectionToRotationAverage(Vector3 direction)
    {
        float average = 0;
        if (direction.x > 0)
        {
            // x counts as rotation 6 beside positive y so the pair averages across the wrap: (1,
            // 1, 0) gives (6 + 5) / 2 = 5.5 rather than 2.5.
            average += direction.x * (direction.y > 0 ? 6 : 0);
        }
        if (direction.y > 0)
        {
            average += direction.y * 5;
        }
        if (direction.z > 0)
        {
            average += direction.z * 1;
        }
        if (direction.x < 0)
        {
            average += -direction.x * 3;
        }
        if (direction.y < 0)
        {
            average += -direction.y * 2;
        }
        if (direction.z < 0)
        {
            average += -direction.z * 4;
        }
        return average / GetCubeDirectionMagnitude(direction);
    }

    public static Vector2 RotationToAxial(int rotation)
    {
        rotation %= 6;
        if (rotation < 0)
        {
            rotation += 6;
        }
        return rotationToAxialNeighborsMatrix[rotation];
    }

    public static Vector3 RotateCubeDirection(Vector3 direction, int rotation)
    {
        rotation %= 6;
        if (rotation < 0)
        {
            rotation += 6;
        }
        if (rotation == 0) return direction;
        // One step sends x to z, z to -y and y to x, turning rotation 0's direction into rotation
        // 1's.
        if (rotation == 1) return new Vector3(direction.y, -direction.z, direction.x);
        if (rotation == 2) return new Vector3(-direction.z, -direction.x, direction.y);
        if (rotation == 3) return new Vector3(-direction.x, -direction.y, -direction.z);
        if (rotation == 4) return new Vector3(-direction.y, direction.z, -direction.x);
        return new Vector3(direction.z, direction.x, -direction.y);
    }

    public static List<Vector2> RotateAxialHexes(List<Vector2> hexes, Vector2 origin, int rotation)
    {
        if(rotation == 0)
        {
            return hexes.ToList();
        }
        List<Vector2> result = new List<Vector2>();
        foreach(Vector2 hex in hexes)
        {
            // Each hex is taken relative to origin, turned and moved back; rotating (1, 0) about
            // (0, 0) by 1 gives (1, -1).
            result.Add(CubeDirectionToAxial(RotateCubeDirection(AxialToCubeDirection(hex - origin), rotation)) + origin);
            
        }
        return result;
    }

    public static float CubeDirectionToAngle(Vector3 direction)
    {
        // Scaling by the sum of absolute components makes (2, 0, 0) and (1, 0, 0) both give 90.
        // Negative axes give -90, -150 and -30, the same headings as rotations 3, 2 and 4 at 270,
        // 210 and 330.
        float mag = Mathf.Abs(direction.x) + Mathf.Abs(direction.y) + Mathf.Abs(direction.z);
        if (mag == 0) return 0;
        direction /= mag;
        // Negative y with positive z is weighed as 210, not -150, so it averages with 150 without wrapping.
        return direction.x * 90 + direction.y * (direction.y > 0 ? 30 : (direction.z > 0 ? -210 : 150)) + direction.z * (direction.z > 0 ? 150 : 30);
    }

    public static float AngleToCubeDirection(Vector3 direction)
    {
        float mag = Mathf.Abs(direction.x) + Mathf.Abs(direction.y) + Mathf.Abs(direction.z);
        if (mag == 0) return 0;
        direction /= mag;
        // Negative y with positive z is weighed as 210, not -150, so it averages with 150 without wrapping.
        return direction.x * 90 + direction.y * (direction.y > 0 ? 30 : (direction.z > 0 ? -210 : 150)) + direction.z * (direction.z > 0 ? 150 : 30);
    }

    public static Vector2[] AxialNeighbors(Vector2 pos)
    {
        return new Vector2[] { pos + new Vector2(1, 0), pos + new Vector2(1, -1), pos + new Vector2(0, -1), pos + new Vector2(-1, 0), pos + new Vector2(-1, 1), pos + new Vector2(0, 1) };
    }

    public static Vector2 WorldToAxial(Vector3 worldPos)
    {
        // Inverse of AxialToWorld with fractional results for RoundAxialPos to snap; world (155.9,
        // 0, -270) gives about (2, -2).
        return new Vector2((1f / 3 * Mathf.Sqrt(3) * worldPos.x - (1f / 3) * worldPos.z) / hexSize, (2f / 3) * worldPos.z / hexSize);
    }

    public static List<Vector2> AxialRange(Vector2 pos, int range)
    {
        List<Vector2> hexes = new List<Vector2>();
        for (int x = -range; x <= range; x++)
        {
            // Keeps |x|, |y| and |x + y| within range, giving 3r(r + 1) + 1 hexes, 7 for range 1,
            // ordered by x then y.
            for (int y = Mathf.Max(-range, -x - range); y <= Mathf.Min(range, -x + range); y++)
            {
                hexes.Add(pos + new Vector2(x, y));
            }
        }
        return hexes;
    }

    public static List<Vector2> AxialRing(Vector2 pos, int radius, int startRotation)
    {
        List<Vector2> hexes = new List<Vector2>();
        // Walks six sides of radius steps from the start hex, adding each hex before its step. The
        // ring therefore has 6 * radius hexes without repeating the start, and radius 0 gives
        // none.
        Vector2 direction = RotationToAxial(startRotation) * radius;
        for(int i = 0; i < 6; i++)
        {
            Vector2 move = RotationToAxial(i + startRotation + 2);
            for(int r = 0; r < radius; r++)
            {
                hexes.Add(pos + direction);
                direction += move;
            }
        }
        return hexes;
    } 

    public static List<Vector2> AxialRangeSpiral(Vector2 pos, int totalRadius, int startRotation)
    {
        List<Vector2> hexes = new List<Vector2>();
        hexes.Add(pos);
        // Rings 1 to totalRadius, so totalRadius 2 gives the centre plus rings 1 and 2, nineteen
        // hexes.
        for(int radius = 1; radius <= totalRadius; radius++)
        {
            Vector2 direction = RotationToAxial(startRotation) * radius;
            for (int i = 0; i < 6; i++)
            {
                Vector2 move = RotationToAxial(i + startRotation + 2);
                for (int r = 0; r < radius; r++)
                {
                    hexes.Add(pos + direction);
                    direction += move;
                }
            }
        }
        return hexes;
    }

    public static List<Vector2> AxialRangeArc(Vector2 pos, int totalRadius, int startRotation, float degreeArc)
    {
        List<Vector2> hexes = new List<Vector2>();
        // Sectors per side per ring: a 120-degree arc gives 1, widening ring r by r hexes to each
        // side.
        float jumpeagerness = degreeArc / 60 / 2;
        hexes.Add(pos);
        int startAngleModifier = 0;
        float modifier = 0;
        for (int radius = 1; radius <= totalRadius; radius++)
        {
            Vector2 startHex = pos + RotationToAxial(startRotation) * radius;
            hexes.Add(startHex);
            modifier += jumpeagerness;
            // The side count accumulates across rings and the fraction carries over. A 60-degree
            // arc therefore adds no side hexes on ring 1 and one per side on ring 2.
            startAngleModifier += Mathf.FloorToInt(modifier);
            modifier = modifier - Mathf.FloorToInt(modifier);
            Vector2 leftHex = startHex;
            Vector2 rightHex = startHex;
            for (int i = 1; i <= startAngleModifier; i++)
            {
                // Steps 1 to radius turn by ±2 rotations and the next radius steps by ±3,
                // following the ring outward from the start hex as AxialRing does.
                int sec = (i-1)/radius + 2;
               
                rightHex += RotationToAxial(startRotation + sec);
                leftHex += RotationToAxial(startRotation - sec);
                hexes.Add(rightHex);
                hexes.Add(leftHex);
            }
        }
        return hexes;
    }

    public static Vector3 RoundCubePos(Vector3 pos)
    {
        int rx = Mathf.RoundToInt(pos.x);
        int ry = Mathf.RoundToInt(pos.y);
        int rz = Mathf.RoundToInt(pos.z);

        float x_diff = Mathf.Abs(rx - pos.x);
        float y_diff = Mathf.Abs(ry - pos.y);
        float z_diff = Mathf.Abs(rz - pos.z);

        // Recomputes the component with the largest rounding error so x + y + z stays 0. For (0.4,
        // 0.4, -0.8) the errors are 0.4, 0.4 and 0.2; x is not strictly largest, so y becomes 1,
        // giving (0, 1, -1).
        if (x_diff > y_diff && x_diff > z_diff)
        {
            rx = -ry - rz;
        } else if(y_diff > z_diff) 
        {
            ry = -rx - rz;
        }
        else
        {
            rz = -rx - ry;
        }
        return new Vector3(rx, ry, rz);

    }

    public static Vector2 RoundAxialPos(Vector2 pos)
    {
        Vector3 roundCoord = RoundCubePos(AxialToCube(pos));
        return new Vector2(roundCoord.x, roundCoord.y);
    }

    public static Vector3 NormalizeCubeDirection(Vector3 dir)
    {
        float x = dir.x;
        float y = dir.y;
        float z = dir.z;

        // Each pair is replaced by the single axis it equals in axial terms, since x = y + z
        // there, and the axial value stays the same. (0, 1, 1) becomes (1, 0, 0).
        if(y > 0 && z > 0)
        {
            float min = Mathf.Min(y, z);
            x += min;
            y -= min;
            z -= min;
        }
        if(y < 0 && z < 0)
        {
            float min = Mathf.Min(-y, -z);
            x -= min;
            y += min;
            z += min;
        }
        if(y > 0 && x < 0)
        {
            float min = Mathf.Min(-x, y);
            x += min;
            y -= min;
            z -= min;
        }
        if (y < 0 && x > 0)
        {
            float min = Mathf.Min(x, -y);
            x -= min;
            y += min;
            z += min;
        }
        if (x > 0 && z < 0)
        {
            float min = Mathf.Min(x, -z);
            x -= min;
            y += min;
            z += min;
        }
        if (x < 0 && z > 0)
        {
            float min = Mathf.Min(-x, z);
            x += min;
            y -= min;
            z -= min;
        }
        return new Vector3(x, y, z);
    }

    public static int GetCubeDistance(Vector3 from, Vector3 to)
    {
        return Mathf.RoundToInt((Mathf.Abs(from.x - to.x) + Mathf.Abs(from.y - to.y) + Mathf.Abs(from.z - to.z)) / 2f);
    }

    public static int GetCubeDirectionMagnitude(Vector3 direction)
    {
        // This equals the step count only once the direction is normalised: (2, 1, 0) is three
        // steps, while (0, 1, 1) reports 2 for the one-step axial (1, 0).
        return Mathf.RoundToInt(Mathf.Abs(direction.x) + Mathf.Abs(direction.y) + Mathf.Abs(direction.z));
    }

    public static int GetAxialDistance(Vector2 from, Vector2 to)
    {
        // The third term is the implied cube z; (0, 0) to (2, -1) gives (2 + 1 + 1) / 2 = 2.
        return Mathf.RoundToInt((Mathf.Abs(from.x - to.x) + Mathf.Abs(from.y - to.y) + Mathf.Abs((from.x + from.y) - (to.x + to.y))) / 2f);
    }

    public static List<Vector2> GetAxialLineSplit(Vector2 fromHex, Vector2 toHex)
    {
        int radius = GetAxialDistance(fromHex, toHex);
        List<Vector2> results = new List<Vector2>();
        if (radius == 0)
        {
            results.Add(RoundAxialPos(fromHex));
            return results;
        }
        // Takes radius + 1 evenly spaced samples including both ends and rounds each to a hex: (0,
        // 0) to (2, 0) gives (0, 0), (1, 0), (2, 0).
        for (float i = 0; i < radius + 1; i++)
        {
            results.Add(RoundAxialPos(fromHex * (1f - 1f * i / radius) + toHex * 1f * i / radius));
        }
        return results;
    }

    public static List<Vector3> SplitCubeDirectionsToLine(Vector3 cubeDirection)
    {
        // Yields one unit cube direction per step along the line, so (2, 0, 0) yields two (1, 0,
        // 0) entries and a zero direction yields none.
        List<Vector2> split = GetAxialLineSplit(Vector2.zero, CubeDirectionToAxial(cubeDirection));
        List<Vector3> directions = new List<Vector3>();
        for(int i = 1; i < split.Count; i++)
        {
            directions.Add(AxialToCubeDirection(split[i]-split[i-1]));
        }
        return directions;
    }

   
    

}
