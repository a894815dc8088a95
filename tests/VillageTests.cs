/*
 * Builds a fresh village scene for each test and checks its founding state, the tick, stats, jobs
 * and selection GUIs, the hex cursor, and camera zoom and pan through the map event handlers. The
 * constructor resets the shared Host and the handlers' static eventHandled flags, then creates a
 * camera 1000 units up, a HexSpace, the village and the main UI. Each test then adds the one GUI
 * or handler it needs. Host.Play(n) steps the scene forward, and Tick steps it until the HexSpace
 * counter advances by exactly one. Ground and Near let pan tests compare the world point under the
 * mouse before and after a drag.
 */
using System;
using System.Linq;
using UnityEngine;
using Scavenger.ModelData;
using Xunit;

public class VillageTests {
    readonly Camera cam;
    readonly HexSpace space;
    readonly TheVillage village;
    readonly MainUi ui;

    public VillageTests() {
        // Both eventHandled flags are static, so a value left by an earlier test would block or
        // allow this test's forwarding unless it is cleared here.
        Host.Reset();
        GenericMapEventHandler.eventHandled = false;
        TacticalGenericMapEventHandler.eventHandled = false;
        var camera = new GameObject("MapCamera");
        camera.transform.position = new Vector3(0f, 1000f, 0f);
        cam = camera.AddComponent<Camera>();
        space = new GameObject("HexSpace").AddComponent<HexSpace>();
        // A short tick duration keeps the number of Play steps a tick needs small, which Tick's
        // 100-step limit and the ticker test's 4-then-10 split depend on.
        space.tickDuration = 0.1f;
        village = new GameObject("TheVillage").AddComponent<TheVillage>();
        ui = new GameObject("MainUi").AddComponent<MainUi>();
        // The camera controls sit on the same object as the camera, so zoom and pan assertions can
        // read cam.transform directly.
        ui.cameraControls = camera.AddComponent<CameraControls>();
        ui.selectionLabel = Label(ui.gameObject);
    }

    static UILabel Label(GameObject parent) {
        var label = new GameObject("Label").AddComponent<UILabel>();
        label.transform.parent = parent.transform;
        return label;
    }

    /// <summary>
    /// Requests one tick and plays until the tick counter moves, failing if 100 steps pass without
    /// a change or if it moves by more than one.
    /// </summary>
    void Tick() {
        int start = space.tickNr;
        space.oneTick = true;
        for (int i = 0; i < 100 && space.tickNr == start; i++) Host.Play(1);
        Assert.Equal(start + 1, space.tickNr);
    }

    /// <summary>
    /// Each GUI writes one row per line, so row i of the split text lines up with enum value i or
    /// with offset i described by each test.
    /// </summary>
    static string[] Rows(UILabel label) {
        return label.text.Split('\n');
    }

    Vector3 Ground() {
        var ray = cam.ScreenPointToRay(Input.mousePosition);
        // Returns the point where the mouse ray crosses y = 0, since the distance origin.y /
        // -direction.y cancels the ray's height. For example, origin y 1000 and direction y -0.5
        // give distance 2000, so y ends at 1000 + 2000 × -0.5 = 0.
        return ray.GetPoint(ray.origin.y / -ray.direction.y);
    }

    /// <summary>
    /// Compares each axis to two decimal places, because points found by ray casting carry small
    /// float error.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual) {
        Assert.Equal(expected.x, actual.x, 2);
        Assert.Equal(expected.y, actual.y, 2);
        Assert.Equal(expected.z, actual.z, 2);
    }

    /// <summary>
    /// The three buildings on hex (0,0) take segments 0, 1 and 2. Each segment moves the model by
    /// its own offset and turns it by 60, 180 or -60 degrees before the location's own rotation is
    /// added.
    /// </summary>
    [Fact]
    public void VillageStartFoundsNamedCommunityFamiliesAndBuildingsWithModels() {
        var c = village.community;
        Assert.False(string.IsNullOrWhiteSpace(c.name));
        Assert.NotEqual("Unknown Object", c.name);
        Assert.Equal(8, c.villagers.Count);
        Assert.Equal(8, c.market[Stuffs.Villagers]);
        foreach (var v in c.villagers) {
            Assert.False(string.IsNullOrWhiteSpace(v.name));
            Assert.NotEqual("Unknown Object", v.name);
            Assert.False(string.IsNullOrWhiteSpace(v.family.name));
            Assert.Contains(v, v.family.members);
            Assert.InRange(v.age, 17, 44);
            // Checks food 12, health 2 and max health 2 as one tuple, so a failure shows all three
            // values together.
            Assert.Equal((12, 2, 2), (v.stats.food, v.stats.health, v.stats.maxHealth));
        }
        Assert.Equal(new[] { "FarmHouse", "FarmField", "Workshop", "FarmField", "Inn" }, c.locations.Select(l => l.GetType().Name));
        Assert.Equal(new[] { 0, 1, 2 }, c.locations.Where(l => l.hexPos == Vector2.zero).Select(l => l.hexSegment).OrderBy(s => s));
        Assert.Equal(c.locations, space.objects.Select(o => o.objectModel));
        var offsets = new[] { new Vector3(45, 0, 25), new Vector3(0, 0, -45), new Vector3(-45, 0, 25) };
        var turns = new[] { 60f, 180f, -60f };
        foreach (var o in space.objects) {
            var l = (Location)o.objectModel;
            Assert.Equal(l.hexPos, o.hexPos);
            Assert.Equal(HexGrid.AxialToWorld(l.hexPos), o.transform.position);
            Assert.Same(o.transform, o.model.transform.parent);
            Assert.NotNull(o.model.GetComponent<MeshFilter>());
            // A MeshRenderer material is expected exactly when the location names a prefab
            // material.
            Assert.Equal(l.prefabModelMaterial != "", o.model.GetComponent<MeshRenderer>().material != null);
            Assert.Equal(o.transform.position + offsets[l.hexSegment], o.model.transform.position);
            Assert.Equal(turns[l.hexSegment] + l.rotation, o.model.transform.eulerAngles.y, 3);
        }
        var gone = space.objects[0];
        UnityEngine.Object.Destroy(gone.gameObject);
        // The assertion runs straight after Destroy, so space.objects must drop the destroyed
        // object at once.
        Assert.DoesNotContain(gone, space.objects);
    }

    /// <summary>
    /// Tick 1 shows Spring and tick 3 shows Autumn in year 0, and tick 4 shows Winter with the year
    /// already at 1.
    /// </summary>
    [Fact]
    public void TickerFillsProgressThenShowsYearSeasonAndRunStopsContinualTicks() {
        var t = new GameObject("Ticker").AddComponent<TickerGui>();
        t.progressBar = new GameObject("Bar").AddComponent<UIProgressBar>();
        t.label = Label(t.gameObject);
        t.seasonLabel = Label(t.gameObject);
        t.villageNameLabel = Label(t.gameObject);
        Host.Play(1);
        Assert.Equal(village.community.name, t.villageNameLabel.text);

        t.OneTick();
        Host.Play(4);
        Assert.Equal(0, space.tickNr);
        // After 4 steps the bar must be partly filled but the tick not finished, so progress
        // tracks the time elapsed within a tick.
        Assert.InRange(t.progressBar.value, 0.1f, 0.9f);
        Host.Play(10);
        Assert.Equal(1, space.tickNr);
        Assert.Equal(1f, t.progressBar.value);
        Assert.Equal("Year: 0", t.label.text);
        Assert.Equal("Season: Spring", t.seasonLabel.text);

        var button = new GameObject("RunButton");
        var caption = Label(button);
        caption.text = "Run";
        // ContinualTick finds the caption to swap between Run and Stop through
        // UICamera.hoveredObject, so the button must be hovered before the call.
        UICamera.hoveredObject = button;
        t.ContinualTick();
        Assert.Equal("Stop", caption.text);
        for (int i = 0; i < 200 && space.tickNr < 3; i++) Host.Play(1);
        Assert.Equal("Year: 0", t.label.text);
        Assert.Equal("Season: Autumn", t.seasonLabel.text);
        for (int i = 0; i < 200 && space.tickNr < 4; i++) Host.Play(1);
        Assert.Equal("Year: 1", t.label.text);
        Assert.Equal("Season: Winter", t.seasonLabel.text);
        t.ContinualTick();
        Assert.Equal("Run", caption.text);
        // After the second ContinualTick call, 30 more steps must leave the counter at 4, which
        // shows that continual ticking has stopped.
        Host.Play(30);
        Assert.Equal(4, space.tickNr);
    }

    [Fact]
    public void StatsGuiShowsTotalsGainsAndLossesPerStuffAfterEachTick() {
        var s = new GameObject("Stats").AddComponent<StatsGui>();
        s.totalLabel = Label(s.gameObject);
        s.totalPlusLabel = Label(s.gameObject);
        s.totalMinLabel = Label(s.gameObject);
        var c = village.community;
        var stuffs = Enum.GetValues<Stuffs>();
        void RowsMatchCommunity() {
            string[] total = Rows(s.totalLabel), plus = Rows(s.totalPlusLabel), min = Rows(s.totalMinLabel);
            // The extra element comes from the text ending in a newline after the last stuff row.
            Assert.Equal(stuffs.Length + 1, total.Length);
            foreach (var st in stuffs) {
                int i = (int)st;
                // A stuff's total is the market stock plus what living villagers carry. Gain and
                // loss rows stay blank unless the amount is above zero.
                Assert.Equal((c.market[st] + c.villagers.Where(v => v.alive).Sum(v => v.stats[st])).ToString(), total[i]);
                Assert.Equal(c.totalStuffPlus[st] > 0 ? "+" + c.totalStuffPlus[st] : "", plus[i]);
                Assert.Equal(c.totalStuffMin[st] > 0 ? "-" + c.totalStuffMin[st] : "", min[i]);
            }
        }
        Tick();
        RowsMatchCommunity();
        // First tick keeps the founding gains: 8 founders brought 12 food each, ate 1 each, none farmed yet.
        Assert.Equal("88", Rows(s.totalLabel)[(int)Stuffs.Food]);
        Assert.Equal("+96", Rows(s.totalPlusLabel)[(int)Stuffs.Food]);
        Assert.Equal("-8", Rows(s.totalMinLabel)[(int)Stuffs.Food]);
        Assert.Equal("8", Rows(s.totalLabel)[(int)Stuffs.Villagers]);
        Assert.Equal("+8", Rows(s.totalPlusLabel)[(int)Stuffs.Villagers]);
        Tick();
        RowsMatchCommunity();
        // The +8 villagers gain appears only after the first tick, so the per-tick gains are reset
        // between ticks.
        Assert.Equal("", Rows(s.totalPlusLabel)[(int)Stuffs.Villagers]);
        Assert.Equal("8", Rows(s.totalLabel)[(int)Stuffs.Villagers]);
    }

    [Fact]
    public void JobsStatsGuiCountsLivingVillagersAndSlotsPerJob() {
        var j = new GameObject("JobsStats").AddComponent<JobsStatsGui>();
        j.jobCountsLabel = Label(j.gameObject);
        j.jobSlotsLabel = Label(j.gameObject);
        var c = village.community;
        void CountsMatch(int living) {
            var rows = Rows(j.jobCountsLabel);
            // Row 0 stays blank, so job j is shown on row 1 + j in both the counts and the slots
            // labels.
            Assert.Equal("", rows[0]);
            foreach (var job in Enum.GetValues<Jobs>()) {
                int n = c.villagers.Count(v => v.alive && v.job == job);
                Assert.Equal(n > 0 ? n.ToString() : "", rows[1 + (int)job]);
            }
            // Adding up the non-blank rows must give the living count. Together with the blank
            // Unemployed row, this means every living villager has a job after a tick.
            Assert.Equal(living, rows.Skip(1).Where(r => r != "").Sum(int.Parse));
            Assert.Equal("", rows[1 + (int)Jobs.Unemployed]);
        }
        Tick();
        Assert.Equal("\n12\n4\n5\n\n\n", j.jobSlotsLabel.text);
        CountsMatch(8);
        // OnDeath takes effect in the labels only after the next tick, where the living count
        // drops from 8 to 7.
        c.villagers[0].OnDeath();
        Tick();
        CountsMatch(7);
    }

    [Fact]
    public void ClickTogglesBuildingSelectionAndLabelShowsItsLine() {
        Host.Play(1);
        HexObject house = space.objects[0], field = space.objects[1];
        UICamera.Notify(house.gameObject, "OnClick", null);
        // Before any tick the house has no occupants and reads as abandoned. After one tick the
        // line gains an owner.
        Assert.Equal("Farm house - Occupants: 0/10 - Farmer: 0/2 - Abandoned", ui.selectionLabel.text);
        Tick();
        Assert.Equal(house.objectModel.GetLineDesc(), ui.selectionLabel.text);
        Assert.Contains(" - Owner: ", ui.selectionLabel.text);
        UICamera.Notify(field.gameObject, "OnClick", null);
        // Clicking a second building replaces the selection instead of adding to it, and clicking
        // the same building again empties it and clears the label.
        Assert.Equal(new[] { field }, ui.selection.selection);
        Assert.Equal(field.objectModel.GetLineDesc(), ui.selectionLabel.text);
        UICamera.Notify(field.gameObject, "OnClick", null);
        Assert.Empty(ui.selection.selection);
        Assert.Equal("", ui.selectionLabel.text);
    }

    [Fact]
    public void HexCursorSitsOnTheHexUnderTheMouseAndHidesOverAWidget() {
        var cursor = new GameObject("CurrentHexSelect").AddComponent<CurrentHexSelect>();
        var mesh = new GameObject("Mesh");
        mesh.transform.parent = cursor.transform;
        cursor.locationLight = new GameObject("LocationLight");
        var hex = new Vector2(2, -1);
        // The point lies 20 units east and 15 south of the centre of hex (2,-1) and should still
        // resolve to that hex.
        var point = HexGrid.AxialToWorld(hex) + new Vector3(20f, 0f, -15f);
        // Converts world units to screen pixels from screen centre, using the camera height of
        // 1000 and a half-angle of π/6 over half the screen height.
        float perPixel = 1000f * (float)Math.Tan(Math.PI / 6) / (Screen.height / 2f);
        Input.mousePosition = new Vector3(Screen.width / 2f + point.x / perPixel, Screen.height / 2f + point.z / perPixel, 0f);
        Host.Play(1);
        Assert.True(mesh.activeSelf);
        Assert.Equal(hex, cursor.hex);
        Assert.Equal(HexGrid.AxialToWorld(hex), cursor.transform.position);
        // The location light follows the exact ground point, 10 units up, while the cursor itself
        // snaps to the hex centre.
        Near(point + new Vector3(0f, 10f, 0f), cursor.locationLight.transform.position);

        UICamera.hoveredObject = Label(ui.gameObject).gameObject;
        Input.mousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
        Host.Play(1);
        // Over a widget the cursor mesh is hidden and the hex stays at its last value, even though
        // the mouse now sits over the centre.
        Assert.False(mesh.activeSelf);
        Assert.Equal(hex, cursor.hex);
    }

    [Fact]
    public void ScrollThroughFallbackAndGenericHandlerZoomsOnceAndPressDragPans() {
        new GameObject("MapEvents").AddComponent<GenericMapEventHandler>().mapCamera = cam;
        new GameObject("Fallback").AddComponent<TacticalFallbackEventHandler>();
        var widget = Label(ui.gameObject).gameObject;
        Host.Play(1);
        UICamera.currentCamera = cam;
        // A scroll of +1 lowers the camera by 100 units, from 1000 to 900. A second scroll in the
        // same step has no effect until Host.Play runs again.
        UICamera.Notify(null, "OnScroll", 1f);
        Assert.Equal(900f, cam.transform.position.y);
        UICamera.Notify(widget, "OnScroll", 1f);
        Assert.Equal(900f, cam.transform.position.y);
        Host.Play(1);
        UICamera.Notify(widget, "OnScroll", -2f);
        // Scrolling by -2 raises the camera by 200 units, from 900 to 1100.
        Assert.Equal(1100f, cam.transform.position.y);
        UICamera.currentCamera = null;
        // Without a current UI camera the scroll is ignored.
        UICamera.Notify(widget, "OnScroll", 1f);
        Assert.Equal(1100f, cam.transform.position.y);

        Input.mousePosition = new Vector3(600f, 400f, 0f);
        var pressed = Ground();
        UICamera.Notify(null, "OnPress", true);
        Input.mousePosition = new Vector3(450f, 500f, 0f);
        UICamera.Notify(null, "OnDrag", new Vector2(-150f, 100f));
        // The pan keeps the ground point grabbed on press under the mouse after the drag, and
        // leaves the height unchanged.
        Near(pressed, Ground());
        Assert.Equal(1100f, cam.transform.position.y);
        Assert.NotEqual(0f, cam.transform.position.x);
    }

    [Fact]
    public void TacticalGenericHandlerForwardsMapCameraPressAndScrollUnlessHandled() {
        new GameObject("MapEvents").AddComponent<TacticalGenericMapEventHandler>().mapCamera = cam;
        new GameObject("Fallback").AddComponent<TacticalFallbackEventHandler>();
        var widget = Label(ui.gameObject).gameObject;
        Host.Play(1);
        UICamera.currentCamera = cam;
        Input.mousePosition = new Vector3(300f, 200f, 0f);
        var pressed = Ground();
        // The tactical handler forwards the press even though the target is a widget, and the drag
        // then sets eventHandled.
        UICamera.Notify(widget, "OnPress", true);
        Input.mousePosition = new Vector3(700f, 250f, 0f);
        UICamera.Notify(null, "OnDrag", new Vector2(400f, 50f));
        Near(pressed, Ground());
        Assert.True(TacticalGenericMapEventHandler.eventHandled);

        // This Play step clears eventHandled, so the following scroll on the widget can zoom to
        // 900.
        Host.Play(1);
        UICamera.Notify(widget, "OnScroll", 1f);
        Assert.Equal(900f, cam.transform.position.y);
        TacticalGenericMapEventHandler.eventHandled = true;
        UICamera.Notify(widget, "OnScroll", 1f);
        // Setting eventHandled by hand blocks the scroll, and the next Play step clears the flag
        // again.
        Assert.Equal(900f, cam.transform.position.y);
        Host.Play(1);
        Assert.False(TacticalGenericMapEventHandler.eventHandled);
        UICamera.Notify(null, "OnScroll", 1f);
        Assert.Equal(800f, cam.transform.position.y);
        UICamera.currentCamera = null;
        Host.Play(1);
        UICamera.Notify(widget, "OnScroll", 1f);
        // With no current UI camera the scroll is ignored and the height stays at 800.
        Assert.Equal(800f, cam.transform.position.y);
    }
}
