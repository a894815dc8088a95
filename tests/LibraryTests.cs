using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;
using Line = Scavenger.Tools.Line;
using MarkovName = Scavenger.Tools.MarkovName;
using ToolMesh = Scavenger.Tools.Mesh;

namespace ProjectJobTests;

public class LibraryTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so this reset runs before every one and clears
    /// the objects, coroutines and time a previous test left behind.
    /// </summary>
    public LibraryTests()
    {
        Host.Reset();
    }

    static Vector2 V(float x, float y) => new Vector2(x, y);

    /// <summary>
    /// Checks that consecutive hexes are one apart; closed also compares the last hex with the
    /// first through i % Count, so a 12-hex ring checks pairs 0-1 up to 11-0.
    /// </summary>
    static void AssertWalk(List<Vector2> hexes, bool closed)
    {
        for (int i = 1; i < hexes.Count + (closed ? 1 : 0); i++)
            Assert.Equal(1, HexGrid.GetAxialDistance(hexes[i - 1], hexes[i % hexes.Count]));
    }

    [Fact]
    public void HexConversionsRoundTripAndRoundToTheNearestHex()
    {
        // Each hex near (1,-2) must survive every conversion pair: world and back after rounding,
        // axial to cube and back, cube to world, and the cube-direction pair, with cube
        // coordinates summing to zero.
        foreach (var hex in HexGrid.AxialRange(V(1, -2), 3))
        {
            var world = HexGrid.AxialToWorld(hex);
            var cube = HexGrid.AxialToCube(hex);
            Assert.Equal(hex, HexGrid.RoundAxialPos(HexGrid.WorldToAxial(world)));
            Assert.Equal(0, cube.x + cube.y + cube.z);
            Assert.Equal(hex, HexGrid.CubeToAxial(cube));
            Assert.Equal(world, HexGrid.CubeToWorld(cube));
            Assert.Equal(hex, HexGrid.CubeDirectionToAxial(HexGrid.AxialToCubeDirection(hex)));
        }
        var row2 = HexGrid.AxialToWorld(V(0, 2));
        Assert.Equal(155.88f, row2.x, 2);
        Assert.Equal(270f, row2.z, 3);
        // Rounding each coordinate alone would give (0,0); the expected (1,0) shows rounding goes
        // to the nearest hex, not coordinate by coordinate.
        Assert.Equal(V(1, 0), HexGrid.RoundAxialPos(V(0.45f, 0.3f)));
        // The difference (-3,-1) is four steps, not three, because the third cube coordinate goes
        // from -3 to 1, changing by 4; the cube form must agree.
        Assert.Equal(4, HexGrid.GetAxialDistance(V(1, 2), V(-2, 1)));
        Assert.Equal(4, HexGrid.GetCubeDistance(HexGrid.AxialToCube(V(1, 2)), HexGrid.AxialToCube(V(-2, 1))));
    }

    [Fact]
    public void RangesRingsSpiralsAndArcsCoverTheirHexes()
    {
        var c = V(-1, 2);
        var range = HexGrid.AxialRange(c, 2);
        // Radius 2 gives 1 + 6 + 12 = 19 distinct hexes, all within distance 2 of the centre.
        Assert.Equal(19, range.Distinct().Count());
        Assert.All(range, h => Assert.InRange(HexGrid.GetAxialDistance(c, h), 0, 2));
        Assert.All(HexGrid.AxialNeighbors(c), (n, i) => Assert.Equal(c + HexGrid.RotationToAxial(i), n));

        var ring = HexGrid.AxialRing(c, 2, 1);
        Assert.Equal(12, ring.Distinct().Count());
        Assert.All(ring, h => Assert.Equal(2, HexGrid.GetAxialDistance(c, h)));
        Assert.Equal(c + HexGrid.RotationToAxial(1) * 2, ring[0]);
        AssertWalk(ring, true);
        Assert.Empty(HexGrid.AxialRing(c, 0, 1));
        Assert.Equal(new[] { c }.Concat(HexGrid.AxialRing(c, 1, 1)).Concat(ring), HexGrid.AxialRangeSpiral(c, 2, 1));

        Assert.Equal(new[] { V(0, 0), V(1, 0), V(1, -1), V(0, 1), V(2, 0), V(2, -1), V(1, 1), V(2, -2), V(0, 2) },
            HexGrid.AxialRangeArc(Vector2.zero, 2, 0, 120));
        var wide = HexGrid.AxialRangeArc(Vector2.zero, 3, 0, 300);
        Assert.Equal(32, wide.Distinct().Count());
        Assert.Equal(HexGrid.RotateAxialHexes(wide, Vector2.zero, 2), HexGrid.AxialRangeArc(Vector2.zero, 3, 2, 300));
    }

    [Fact]
    public void LinesAndRotationsFollowTheSixDirections()
    {
        // Distance 4 gives five hexes including both ends, ending exactly at the target and
        // stepping one hex at a time.
        var line = HexGrid.GetAxialLineSplit(Vector2.zero, V(4, -1));
        Assert.Equal(5, line.Count);
        Assert.Equal(V(4, -1), line[4]);
        AssertWalk(line, false);
        Assert.Equal(new[] { V(2, 2) }, HexGrid.GetAxialLineSplit(V(2, 2), V(2, 2)));
        // Splitting (2,0,1) gives three unit steps whose axial offsets add up to (3,-1).
        var steps = HexGrid.SplitCubeDirectionsToLine(new Vector3(2, 0, 1));
        Assert.Equal(3, steps.Count);
        Assert.All(steps, s => Assert.Equal(1, HexGrid.GetCubeDirectionMagnitude(s)));
        Assert.Equal(V(3, -1), steps.Aggregate(Vector2.zero, (sum, s) => sum + HexGrid.CubeDirectionToAxial(s)));

        for (int r = 0; r < 6; r++)
        {
            var direction = HexGrid.AxialToCubeDirection(HexGrid.RotationToAxial(r));
            Assert.Equal(r, HexGrid.CubeDirectionToRotation(direction));
            Assert.Equal(HexGrid.RotationToAxial(r + 2), HexGrid.CubeDirectionToAxial(HexGrid.RotateCubeDirection(direction, 2)));
            Assert.Equal(HexGrid.RotationToAngle(r), (HexGrid.CubeDirectionToAngle(direction) + 360) % 360);
            Assert.Equal(r, (HexGrid.AngleToRotation(HexGrid.RotationToAngle(r)) + 6) % 6);
        }
        Assert.Equal(HexGrid.RotationToAxial(5), HexGrid.RotationToAxial(-1));
        Assert.Equal(5.5f, HexGrid.CubeDirectionToRotationAverage(new Vector3(1, 1, 0)));
        Assert.Equal(180f, HexGrid.CubeDirectionToAngle(new Vector3(0, -1, 1)));
        Assert.Equal(180f, HexGrid.AngleToCubeDirection(new Vector3(0, -1, 1)));
        var hexes = HexGrid.AxialRing(V(1, 1), 2, 0);
        Assert.Equal(HexGrid.AxialRing(V(1, 1), 2, 1), HexGrid.RotateAxialHexes(hexes, V(1, 1), 1));
        var unturned = HexGrid.RotateAxialHexes(hexes, V(1, 1), 0);
        // Rotating by 0 still returns a new list with the same hexes, so a caller can change the
        // result without touching the input.
        Assert.NotSame(hexes, unturned);
        Assert.Equal(hexes, unturned);
    }

    static readonly List<string> Towns = new List<string> { "Amsterdam", "Rotterdam", "Eindhoven", "Groningen", "Maastricht", "Leeuwarden" };

    [Fact]
    public void MarkovNameIsRepeatableLongEnoughAndMadeOfSampleChunks()
    {
        // With 3 passed here, every window of 3 + 1 = 4 letters of a generated name must appear,
        // ignoring case, in some sample, as the loop below checks.
        var markov = new MarkovName(Towns, 3);
        for (int seed = 0; seed < 20; seed++)
        {
            var name = markov.GenerateName(seed, 8);
            Assert.Equal(name, markov.GenerateName(seed, 8));
            Assert.True(name.Length >= 8, name);
            Assert.Equal(char.ToUpper(name[0]) + name.Substring(1).ToLower(), name);
            for (int i = 0; i + 4 <= name.Length; i++)
                Assert.Contains(Towns, t => t.ToUpper().Contains(name.ToUpper().Substring(i, 4)));
        }
    }

    [Fact]
    public void MarkovNameSkipsShortSamplesIgnoresCaseAndTitleCasesEachWord()
    {
        // Lower-casing the samples and adding the two-letter "Ab" must leave the name for seed 5
        // unchanged, so case is ignored and the short sample has no effect.
        var lower = Towns.Select(t => t.ToLower()).Append("Ab").ToList();
        Assert.Equal(new MarkovName(Towns, 3).GenerateName(5, 8), new MarkovName(lower, 3).GenerateName(5, 8));

        var spaced = new MarkovName(new List<string> { "Den Haag Centraal", "Den Bosch Oost" }, 2);
        var names = Enumerable.Range(0, 10).Select(seed => spaced.GenerateName(seed, 10)).ToList();
        Assert.Contains(names, n => n.Contains(' '));
        Assert.All(names.SelectMany(n => n.Split(' ')), w => Assert.Equal(char.ToUpper(w[0]) + w.Substring(1).ToLower(), w));
    }

    [Fact]
    public void Hash32GivesThePublishedValuesForEmptyAndTailInputs()
    {
        var murmur = new MurmurHash3();
        // s.Length counts characters, which equals the UTF-8 byte count only for the ASCII strings
        // passed here.
        uint Hash(string s, uint seed) => murmur.Hash(Encoding.UTF8.GetBytes(s), s.Length, seed);
        Assert.Equal(0u, Hash("", 0));
        Assert.Equal(0x514E28B7u, Hash("", 1));
        Assert.Equal(0x81F16F39u, Hash("", 0xFFFFFFFF));
        Assert.Equal(0x7FA09EA6u, Hash("a", 0x9747B28C));
        Assert.Equal(0x5D211726u, Hash("aa", 0x9747B28C));
        Assert.Equal(0x283E0130u, Hash("aaa", 0x9747B28C));
        // Only the first 2 of the 4 bytes are hashed, so the result equals the one for "aa".
        Assert.Equal(0x5D211726u, murmur.Hash(Encoding.UTF8.GetBytes("aaXY"), 2, 0x9747B28C));
        // MurmurHash3_x86_32 of the UTF-8 bytes C3 A9 with the provider's seed 3314489979.
        Assert.Equal(0xA8976F75u, MurmurProvider.Murmur("é"));
    }

    [Fact]
    public void Hash64ReadsEveryTailByteAndMixesInTheLengthAndSeed()
    {
        var murmur = new MurmurHash3();
        // The bytes are 37, 74 and so on, wrapping past 255: i = 7 gives 259, stored as 3.
        var key = Enumerable.Range(1, 15).Select(i => (byte)(i * 37)).ToArray();
        var hashes = new List<ulong>();
        for (int length = 1; length <= 15; length++)
        {
            ulong hash = murmur.Hash64(key, length, 7);
            // Bytes beyond length must be ignored: hashing the first length bytes of the 15-byte
            // key equals hashing a trimmed copy.
            Assert.Equal(hash, murmur.Hash64(key.Take(length).ToArray(), length, 7));
            for (int j = 0; j < length; j++)
            {
                var changed = (byte[])key.Clone();
                changed[j] ^= 1;
                Assert.NotEqual(hash, murmur.Hash64(changed, length, 7));
            }
            hashes.Add(hash);
        }
        Assert.Equal(15, hashes.Distinct().Count());
        // A trailing zero byte adds no set bits, so only mixing in the length tells these two
        // apart.
        Assert.NotEqual(murmur.Hash64(new byte[] { 1, 2, 3 }, 3, 7), murmur.Hash64(new byte[] { 1, 2, 3, 0 }, 4, 7));
        Assert.NotEqual(hashes[14], murmur.Hash64(key, 15, 8));
        Assert.Equal(murmur.Hash64(Encoding.UTF8.GetBytes("é"), 2, 3314489979), MurmurProvider.Murmur64("é"));
    }

    [Fact]
    public void MeshSharesVerticesTurnsTrianglesClockwiseAndAppliesToAMesh()
    {
        Color red = new Color(1, 0, 0, 1), green = new Color(0, 1, 0, 1), blue = new Color(0, 0, 1, 1), white = Color.white;
        var mesh = new ToolMesh();
        mesh.Draw2DTriangle(V(0, 0), V(1, 0), V(0, 1), red, green, blue);
        // The colours come back red, blue, green: the last two corners are swapped so the triangle
        // turns clockwise seen from above, and 2D y becomes vertex z.
        Assert.Equal(new[] { red, blue, green }, mesh.colors);
        mesh.Draw2DTriangle(V(1, 0), V(0, 1), V(1, 1), white, white, white);
        Assert.Equal(new[] { new Vector3(0, 0, 0), new Vector3(0, 0, 1), new Vector3(1, 0, 0), new Vector3(1, 0, 1) }, mesh.vertices);
        Assert.Equal(new[] { 0, 1, 2, 2, 1, 3 }, mesh.triangles);
        // A reused vertex takes the newer triangle's colour, so three of the four vertices become
        // white.
        Assert.Equal(new[] { red, white, white, white }, mesh.colors);
        // Drawing the same corners again with true returns 1, adds no triangle (the count stays 6)
        // and only recolours those vertices blue.
        Assert.Equal(1, mesh.DrawTriangle(new Vector3(1, 0, 0), new Vector3(0, 0, 1), new Vector3(1, 0, 1), blue, blue, blue, true));
        Assert.Equal(new[] { red, blue, blue, blue }, mesh.colors);
        Assert.Equal(6, mesh.triangles.Count);

        var applied = new Mesh();
        mesh.FakeUVs();
        mesh.ApplyToMesh(applied);
        Assert.Equal(mesh.vertices, applied.vertices);
        Assert.Equal(mesh.triangles, applied.triangles);
        Assert.Equal(mesh.colors, applied.colors);
        Assert.Equal(4, applied.uv.Length);
        // Every normal must point up: for the first triangle (0,0,1) × (1,0,0) = (0,1,0).
        Assert.All(applied.normals, n => Assert.Equal(new Vector3(0, 1, 0), n));

        var square = new ToolMesh();
        square.DrawPolygon(new List<Vector2> { V(0, 0), V(2, 0), V(2, 2), V(0, 2) }, white);
        Assert.Equal(4, square.vertices.Count);
        Assert.Equal(6, square.triangles.Count);
        for (int i = 0; i < 6; i += 3)
        {
            Vector3 a = square.vertices[square.triangles[i]], b = square.vertices[square.triangles[i + 1]], c = square.vertices[square.triangles[i + 2]];
            // This is the y part of (b − a) × (c − a); positive means the square's triangles face
            // up like the ones above.
            Assert.True((b.z - a.z) * (c.x - a.x) - (b.x - a.x) * (c.z - a.z) > 0);
        }
        var unshared = new ToolMesh { shareVertices = false };
        unshared.DrawPolygon(new List<Vector2> { V(0, 0), V(2, 0), V(2, 2), V(0, 2) }, white);
        Assert.Equal(6, unshared.vertices.Count);
    }

    [Fact]
    public void LineIntersectionFindsWhereSegmentsCross()
    {
        Assert.True(Line.GetIntersection(V(0, 0), V(2, 2), V(0, 2), V(2, 0), out var point));
        Assert.Equal(V(1, 1), point);
        Assert.True(Line.GetIntersection(V(0, 0), V(2, 0), V(2, 0), V(2, 3), out point));
        Assert.Equal(V(2, 0), point);
        // The lines y = x and x + y = 3 meet at (1.5,1.5), past the first segment's end at (1,1),
        // so there is no crossing and the point is set to zero.
        Assert.False(Line.GetIntersection(V(0, 0), V(1, 1), V(3, 0), V(0, 3), out point));
        Assert.Equal(Vector2.zero, point);
        Assert.False(Line.GetIntersection(V(0, 0), V(2, 0), V(0, 1), V(2, 1), out point));
    }

    [Fact]
    public void SelectionKeepsOneOrManyAndClearRemovesAll()
    {
        var selection = new HexObjectSelection();
        var log = new List<string>();
        selection.SelectAdd += h => log.Add("+" + h.name);
        // Appends ? if the hex is still selected when the event fires; the expected log has none,
        // so each hex leaves the list before its removal event.
        selection.SelectRemove += h => log.Add("-" + h.name + (selection.selection.Contains(h) ? "" : "?"));
        HexObject a = Scene.Hex("A", 0, 0), b = Scene.Hex("B", 1, 0), c = Scene.Hex("C", 2, 0);

        selection.AddObjectSelect(a);
        selection.AddObjectSelect(b);
        Assert.Equal(new[] { b }, selection.selection);
        Assert.Same(b, selection.selected);
        selection.multiSelect = true;
        selection.AddObjectSelect(c);
        selection.AddObjectSelect(a);
        // Adding a hex that is already selected changes nothing and raises no event: A appears
        // only once after C in the log.
        selection.AddObjectSelect(a);
        Assert.Equal(new[] { b, c, a }, selection.selection);
        Assert.Same(a, selection.selected);
        selection.RemoveObjectSelect(a);
        // After the current pick is removed, selected falls back to B, the first remaining hex,
        // not C.
        Assert.Same(b, selection.selected);
        selection.Clear();
        Assert.Empty(selection.selection);
        Assert.Null(selection.selected);
        // When B replaces A, A's removal is logged before B's addition; Clear removes B and then
        // C, in list order.
        Assert.Equal("+A,-A,+B,+C,+A,-A,-B,-C", string.Join(",", log));
    }
}
