/*
 * Tests for the hex-map rendering and tactical helpers: fog-of-war meshes and object layers,
 * spline outlines of hex sets, cached range meshes, the direction arrows, hex patterns, the tick
 * bar, the model store and the turning background camera. Scene builds bare GameObjects with one
 * component each, and the other test classes reuse it. xUnit constructs MapTests anew for each
 * test, so the constructor resets the host and the static mesh caches before adding a HexSpace
 * with a 0.1 tick duration. Fog, Outline and Points wire a component, run it and read its geometry
 * back, and Area turns a mesh into a number to compare against whole hexagons.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Scavenger.TacticalSystem;
using UnityEngine;
using Xunit;

namespace ProjectJobTests;

/// <summary>
/// Builds GameObjects for the tests; every helper adds exactly one component to a new object and
/// returns that component.
/// </summary>
static class Scene
{
    public static T Add<T>(string name) where T : Component, new() => new GameObject(name).AddComponent<T>();

    /// <summary>
    /// Parents the new component's transform under the parent's transform, so menu options and
    /// arrows sit as children of their table or switcher.
    /// </summary>
    public static T Add<T>(Component parent, string name) where T : Component, new()
    {
        var item = Add<T>(name);
        item.transform.parent = parent.transform;
        return item;
    }

    /// <summary>
    /// Places a HexObject at axial coordinates (x, y) with the given vision range, which defaults
    /// to 5.
    /// </summary>
    public static HexObject Hex(string name, float x, float y, int vision = 5)
    {
        var hex = Add<HexObject>(name);
        hex.hexPos = new Vector2(x, y);
        hex.visionRange = vision;
        return hex;
    }

    /// <summary>
    /// Sums the absolute differences on all three axes and needs the total under 0.01, so (0,0,0)
    /// against (0.004,0.004,0.004) fails with 0.012.
    /// </summary>
    public static bool Near(Vector3 a, Vector3 b) => Math.Abs(a.x - b.x) + Math.Abs(a.y - b.y) + Math.Abs(a.z - b.z) < 0.01f;
}

public class MapTests
{
    /// <summary>
    /// Area of a regular hexagon with side 90, 3√3/2·90², about 21044; test 98 checks that every
    /// fog vertex sits exactly 90 from a hex centre, the same corner radius.
    /// </summary>
    static readonly double HexArea = 1.5 * Math.Sqrt(3) * 90 * 90;
    /// <summary>
    /// The radius-1 ring around the origin without the hex (0,1). In a full ring of six, each hex
    /// touches two others, giving six shared sides; removing one hex leaves five hexes and four
    /// shared sides, so 5·6 − 2·4 = 22 boundary sides, the count test 124 expects.
    /// </summary>
    static readonly Vector2[] C = HexGrid.AxialRing(Vector2.zero, 1, 0).Where(h => h != new Vector2(0, 1)).ToArray();

    /// <summary>
    /// The CachedHexRange dictionaries and ModelDataStore.inst are static, so without clearing them
    /// meshes and the store from one test would carry into the next and break the Same and NotSame
    /// checks.
    /// </summary>
    public MapTests()
    {
        Host.Reset();
        CachedHexRange.rangeMeshes.Clear();
        CachedHexRange.movementMeshes.Clear();
        CachedHexRange.hexSetMeshes.Clear();
        ModelDataStore.inst = null;
        Scene.Add<HexSpace>("HexSpace").tickDuration = 0.1f;
    }

    /// <summary>
    /// Adds each triangle's area with the cross product in the x-y plane; the absolute value makes
    /// winding order irrelevant and z is ignored.
    /// </summary>
    static double Area(Mesh m)
    {
        double area = 0;
        for (int i = 0; i < m.triangles.Length; i += 3)
        {
            Vector3 p = m.vertices[m.triangles[i]], q = m.vertices[m.triangles[i + 1]], r = m.vertices[m.triangles[i + 2]];
            // For the triangle (0,0),(2,0),(0,2) this gives |2·2 − 0·0|/2 = 2.
            area += Math.Abs((q.x - p.x) * (r.y - p.y) - (q.y - p.y) * (r.x - p.x)) / 2;
        }
        return area;
    }

    /// <summary>
    /// Builds a fog renderer in Corners mode that writes into its own MeshFilter, registers the
    /// actors and plays one step before reading the mesh, since the mesh is expected only after an
    /// update.
    /// </summary>
    static Mesh Fog(params HexObject[] actors)
    {
        var fog = Scene.Add<GroundRenderMesh>("Fog");
        fog.pointDrawMode = FogRendererMeshDrawTypes.Corners;
        fog.targetMesh = fog.gameObject.AddComponent<MeshFilter>();
        foreach (var actor in actors) fog.AddActor(actor);
        Host.Play(1);
        return fog.targetMesh.mesh;
    }

    /// <summary>
    /// The outline writes its control points into the CurvySpline and its mesh into the
    /// SplinePathMeshBuilder, so both must be attached before SetHexes is called.
    /// </summary>
    static HexAreaVectorLineCurvy Outline(HexAreaVectorDrawTypes mode)
    {
        var line = Scene.Add<HexAreaVectorLineCurvy>("Area");
        line.spline = line.gameObject.AddComponent<CurvySpline>();
        line.splineBuilder = line.gameObject.AddComponent<SplinePathMeshBuilder>();
        line.pointDrawMode = mode;
        return line;
    }

    /// <summary>
    /// Sets the hex set and returns the world positions of the spline's control points in their
    /// spline order.
    /// </summary>
    static List<Vector3> Points(HexAreaVectorLineCurvy line, params Vector2[] hexes)
    {
        line.SetHexes(hexes);
        return line.spline.ControlPoints.Select(p => p.transform.position).ToList();
    }

    [Fact]
    public void FogMeshCoversTheVisionHexesAndObjectsGoToVisionOrNoVision()
    {
        // The ship sees radius 1 (seven hexes), the rock stands next to it at distance 1 and the
        // station at distance 3.
        var ship = Scene.Hex("Ship", 0, 0, 1);
        var rock = Scene.Hex("Rock", 1, 0);
        var rockModel = new GameObject("Model");
        rockModel.transform.parent = rock.transform;
        var station = Scene.Hex("Station", 3, 0);
        var mesh = Fog(ship);
        int vision = LayerMask.NameToLayer("Vision");

        // Seven hexagons, compared with a tolerance of 5 square units.
        Assert.Equal(7 * HexArea, Area(mesh), 5.0);
        var centres = HexGrid.AxialRange(ship.hexPos, 1).Select(h => HexGrid.AxialToWorld(h)).ToList();
        // Every vertex must lie 90 from some visible hex centre, so vertices are hex corners; the
        // mesh's y pairs with the negated world z, hence c.z + v.y.
        Assert.All(mesh.vertices, v => Assert.Contains(centres, c => Math.Abs(Math.Sqrt((c.x - v.x) * (c.x - v.x) + (c.z + v.y) * (c.z + v.y)) - 90) < 0.1));
        // UVs map position p to (p + 5000) / 5000, so a vertex at x = 90 gets u = 1.018.
        Assert.Equal(new Vector2(mesh.vertices[0].x + 5000, mesh.vertices[0].y + 5000) / 5000, mesh.uv[0]);
        // The rock and its child model both take the Vision layer; the station, out of range,
        // takes NoVision.
        Assert.Equal(new[] { vision, vision, vision, LayerMask.NameToLayer("NoVision") },
            new[] { ship.gameObject.layer, rock.gameObject.layer, rockModel.layer, station.gameObject.layer });

        // Moving the ship to (2,0) brings the station to distance 1; oneTick is set so the next
        // step runs a tick and vision is recomputed.
        ship.hexPos = new Vector2(2, 0);
        HexSpace.instance.oneTick = true;
        Host.Play(1);
        Assert.Equal(vision, station.gameObject.layer);
    }

    [Fact]
    public void EachVisionRegionIsOutlinedOnce()
    {
        // A and B are adjacent, so their two radius-1 ranges share four hexes (both centres and
        // two common neighbours) and cover 7 + 7 − 4 = 10; C is far away and adds 7, giving 17.
        // The overlap must count once.
        var mesh = Fog(Scene.Hex("A", 0, 0, 1), Scene.Hex("B", 1, 0, 1), Scene.Hex("C", 10, 0, 1));
        Assert.Equal(17 * HexArea, Area(mesh), 10.0);
    }

    [Fact]
    public void OutlineHasTheMidPointOfEveryBoundarySide()
    {
        var line = Outline(HexAreaVectorDrawTypes.MiddleSides);
        var points = Points(line, C);
        // For each side facing a hex outside C, the expected point sits 52 % of the way toward the
        // inner hex, just inside the side's midpoint, raised 3 units in world y.
        var expected = C.SelectMany(h => HexGrid.AxialNeighbors(h).Where(n => !C.Contains(n))
            .Select(n => HexGrid.AxialToWorld(h * 0.52f + n * 0.48f) + new Vector3(0, 3, 0))).ToList();

        Assert.Equal(22, points.Count);
        // Each expected point must match exactly one control point, so no side is skipped or drawn
        // twice.
        Assert.All(expected, e => Assert.Single(points, p => Scene.Near(p, e)));
        // The built mesh uses the control points as its vertices, in the same order.
        Assert.Equal(points, line.splineBuilder.Mesh.vertices);
    }

    [Fact]
    public void BothModeJoinsCornersAndMidSidesAndANewSetReplacesTheOutline()
    {
        var line = Outline(HexAreaVectorDrawTypes.Both);
        var both = Points(line, C);
        line.pointDrawMode = HexAreaVectorDrawTypes.Corners;
        var corners = Points(line, C);
        line.pointDrawMode = HexAreaVectorDrawTypes.MiddleSides;
        var middles = Points(line, C);

        // Both mode has no duplicate points and is exactly the corner points plus the mid-side
        // points.
        Assert.Equal(both.Count, both.Distinct().Count());
        Assert.Equal(both.Count, corners.Count + middles.Count);
        Assert.All(both, p => Assert.True(corners.Contains(p) || middles.Contains(p)));
        // The mode is still MiddleSides here, so a lone hex gives one point per side, six.
        Assert.Equal(6, Points(line, new Vector2(5, 5)).Count);
        // Passing no hexes still reads back six points, the outline of the previous single hex.
        Assert.Equal(6, Points(line).Count);
    }

    [Fact]
    public void CachedHexRangeReusesItsMeshes()
    {
        var cache = Scene.Add<CachedHexRange>("Range");
        cache.vectorLineCreator = Outline(HexAreaVectorDrawTypes.MiddleSides);
        cache.meshFilter = cache.gameObject.AddComponent<MeshFilter>();
        // Reads the mesh the cache currently shows on its own filter.
        Mesh Shown() => cache.meshFilter.mesh;

        cache.RenderRange(Vector2.zero, 1);
        var range1 = Shown();
        cache.RenderRange(new Vector2(4, 4), 1);
        var shift = HexGrid.AxialToWorld(new Vector2(4, 4));
        // Rendering radius 1 at (4,4) gives the same shape as at the origin, shifted by the world
        // position of (4,4).
        Assert.All(range1.vertices.Zip(Shown().vertices), p => Assert.True(Scene.Near(p.First + shift, p.Second)));
        // Radius 1 covers seven hexes whose outer ring has 6·3 = 18 outward sides, one mid-side
        // vertex each.
        Assert.Equal(18, range1.vertices.Length);
        cache.RenderRange(Vector2.zero, 2);
        // Radius 2 covers 19 hexes; its six ring corners have three outward sides and its six edge
        // hexes two, 18 + 12 = 30.
        Assert.Equal(30, Shown().vertices.Length);

        var path = new[] { Vector2.zero, new Vector2(1, 0) };
        var move = new HexMovement();
        move.hexes.AddRange(path);
        cache.RenderMovement(move);
        var moved = Shown();
        // The shown movement mesh is a separate object from the line's own builder mesh, so later
        // outlines don't overwrite it.
        Assert.NotSame(cache.vectorLineCreator.splineBuilder.Mesh, moved);
        var again = new HexMovement();
        again.hexes.AddRange(path);
        // A new HexMovement with the same hexes gets back the very mesh of the first render.
        cache.RenderMovement(again);
        Assert.Same(moved, Shown());

        cache.RenderHexes(new List<Vector2> { new Vector2(3, 3) });
        var one = Shown();
        cache.RenderHexes(new List<Vector2> { new Vector2(3, 3) });
        Assert.Same(one, Shown());
        Assert.Equal(6, one.vertices.Length);
        // Two adjacent hexes have 12 sides, two of them shared, leaving 10 boundary vertices.
        Assert.Equal(10, moved.vertices.Length);
        cache.RenderRange(Vector2.zero, 1);
        // Going back to radius 1 at the origin returns the first range mesh itself, not a rebuilt
        // one.
        Assert.Same(range1, Shown());
        Assert.Equal(18, Shown().vertices.Length);
    }

    [Fact]
    public void ArrowSwitcherLightsTheArrowsOfItsDirectionsAndRotation()
    {
        var arrows = Scene.Add<ArrowSwitcher>("Arrows");
        // Six arrow renderers as children of the switcher, but only five normal and five reverse
        // sprites.
        for (int i = 0; i < 6; i++) arrows.arrowRenderers.Add(Scene.Add<SpriteRenderer>(arrows, "Arrow" + i));
        for (int i = 0; i < 5; i++)
        {
            arrows.arrowSprites.Add(new Sprite { name = "a" + i });
            arrows.reverseArrowSprites.Add(new Sprite { name = "r" + i });
        }
        arrows.color = new Color(1, 0, 0, 1);
        // Lists each active renderer as "index:sprite name", for example "0:a1,1:a4", skipping
        // inactive ones.
        string Lit() => string.Join(",", arrows.arrowRenderers.Select((r, i) => r.gameObject.activeSelf ? i + ":" + r.sprite.name : null).Where(s => s != null));

        // Each call is followed by a play step, because the arrows are expected to change only on
        // update.
        arrows.SetDirections(new Vector3(7, 2, -3));
        Host.Play(1);
        // Three arrows light for this direction vector, and they take the switcher's colour.
        Assert.Equal("0:a1,1:a4,5:a2", Lit());
        Assert.Equal(arrows.color, arrows.arrowRenderers[5].color);
        arrows.SetRotation(1, 3);
        Host.Play(1);
        Assert.Equal("2:a0,3:a0,4:a0", Lit());
        // The negative amount is expected to use the reverse sprites on arrows 0 and 1.
        arrows.SetRotation(1, -2);
        Host.Play(1);
        Assert.Equal("0:r0,1:r0", Lit());
    }

    [Fact]
    public void HexStackGuiShowsAndGivesBackItsText()
    {
        var stack = Scene.Add<HexStackGui>("Stack");
        stack.textMesh = stack.gameObject.AddComponent<TextMesh>();
        stack.SetText("3 ships");
        Assert.Equal("3 ships", stack.textMesh.text);
        Assert.Equal("3 ships", stack.GetText());
    }

    [Fact]
    public void HexPatternsGiveTheirHexesAndRangedHexesNearestFirst()
    {
        var o = new Vector2(2, -1);
        // The twelve hexes at exactly distance 2 from o, in AxialRange order.
        var ring2 = HexGrid.AxialRange(o, 2).Where(h => HexGrid.GetAxialDistance(o, h) == 2).ToList();
        // With startRange 1 and endRange 2 the pattern returns only the distance-2 ring, in that
        // same order.
        Assert.Equal(ring2, new RangeHexPattern { startRange = 1, endRange = 2 }.GetHexes(o, 0));

        var spiral = new SpiralRangeHexPattern { startRange = 1, endRange = 2 }.GetHexes(o, 3);
        // The spiral gives twelve distinct hexes, all on that ring, starting two steps from o in
        // direction 3.
        Assert.Equal(12, spiral.Distinct().Count());
        Assert.Equal(o + HexGrid.RotationToAxial(3) * 2, spiral[0]);
        Assert.All(spiral, h => Assert.Contains(h, ring2));
        // Each hex touches the next, and the last touches the first, so the spiral walks once
        // around the ring.
        Assert.All(spiral, (h, i) => Assert.Equal(1, HexGrid.GetAxialDistance(h, spiral[(i + 1) % 12])));

        var arc = new ArcRangeHexPattern { startRange = 1, endRange = 2, arcDegrees = 120 }.GetHexes(Vector2.zero, 0);
        // All five arc hexes are at distance 2: (2,0) first, then its two ring neighbours (2,-1)
        // and (1,1), then the next pair out.
        Assert.Equal(new[] { new Vector2(2, 0), new Vector2(2, -1), new Vector2(1, 1), new Vector2(2, -2), new Vector2(0, 2) }, arc);

        var cells = new List<Vector2> { new Vector2(0, 3), Vector2.zero, new Vector2(1, 1), new Vector2(-1, 0) };
        var pattern = new BaseHexPattern();
        pattern.SetHexPattern(cells);
        // Clearing the source list after SetHexPattern must not change the pattern, so the pattern
        // holds its own list.
        cells.Clear();
        var ranged = pattern.GetRangedHexes(Vector2.zero, 4);
        Assert.Equal(new[] { 0, 1, 2, 3 }, ranged.Select(r => r.range));
        // Ranged hexes come back sorted by distance from the origin: 0, 1 (at (-1,0)), 2 (at
        // (1,1)) and 3 (at (0,3)).
        Assert.Equal(new[] { Vector2.zero, new Vector2(-1, 0), new Vector2(1, 1), new Vector2(0, 3) }, ranged.Select(r => r.hex));
    }

    [Fact]
    public void TacticalTickerFillsTheBarAndCountsTicks()
    {
        var ticker = Scene.Add<TacticalTickerGui>("Ticker");
        ticker.progressBar = Scene.Add<UIProgressBar>("Bar");
        ticker.label = Scene.Add<UILabel>("Label");
        // oneTick lets exactly one 0.1-duration tick run; a second tick needs the flag set again,
        // as at 257.
        HexSpace.instance.oneTick = true;
        Host.Play(3);
        // Three steps into the tick the bar is part way, checked loosely between 0.1 and 0.9.
        Assert.InRange(ticker.progressBar.value, 0.1f, 0.9f);
        Host.Play(10);
        Assert.Equal(1f, ticker.progressBar.value);
        Assert.Equal("Tick: 1", ticker.label.text);
        HexSpace.instance.oneTick = true;
        Host.Play(10);
        Assert.Equal("Tick: 2", ticker.label.text);
    }

    [Fact]
    public void ModelDataStoreListsThePrefabsInItsResourceFolders()
    {
        var cwd = Directory.GetCurrentDirectory();
        var temp = Directory.CreateTempSubdirectory("models").FullName;
        try
        {
            // The store reads folders relative to the working directory, so the temp folder copies
            // that layout and becomes the current directory.
            var folder = Path.Combine(temp, "Assets/Tactical/Resources/Prefabs/SpaceObjectModels/Asteroids");
            Directory.CreateDirectory(folder);
            // Two prefabs and one text file; only the prefabs should be listed.
            foreach (var file in new[] { "Rock1.prefab", "Rock2.prefab", "Notes.txt" }) File.WriteAllText(Path.Combine(folder, file), "");
            Directory.SetCurrentDirectory(temp);
            var store = Scene.Add<ModelDataStore>("Models");
            // A second store must not replace the first as ModelDataStore.inst.
            Scene.Add<ModelDataStore>("Second");
            store.FillDictionaries();

            Assert.Same(store, ModelDataStore.inst);
            // Entries are Resources-relative paths without the .prefab extension; ordered because
            // directory listing order isn't fixed.
            Assert.Equal(new[] { "Prefabs/SpaceObjectModels/Asteroids/Rock1", "Prefabs/SpaceObjectModels/Asteroids/Rock2" },
                store.spaceObjectPrefabs["Asteroids"].OrderBy(p => p));
            // A category whose folder doesn't exist still has a key, with an empty list.
            Assert.Empty(store.spaceObjectPrefabs["SpaceShips"]);
        }
        finally
        {
            // The working directory is restored before the temp folder is deleted, so later tests
            // don't run in a removed directory.
            Directory.SetCurrentDirectory(cwd);
            Directory.Delete(temp, true);
        }
    }

    [Fact]
    public void BackgroundCameraKeepsTurning()
    {
        var camera = Scene.Add<Camera>("BackgroundCamera");
        Scene.Add<RotateBackground>("Background").backgroundCamera = camera;
        var angles = new List<float>();
        for (int i = 0; i < 50; i++)
        {
            Host.Play(1);
            angles.Add(camera.transform.localEulerAngles.z);
        }
        Assert.True(angles[0] > 0);
        // Every step's z angle is larger than the one before, so the camera turns steadily.
        Assert.All(angles.Skip(1), (z, i) => Assert.True(z > angles[i]));
        // After 50 steps the angle is 1 degree, to three decimals.
        Assert.Equal(1f, angles[49], 3);
    }
}
