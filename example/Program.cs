/*
 * Builds the village scene by hand in place of the engine, setting the references and labels each
 * component reads. It then starts continual ticking and plays frames until HexSpace reaches the
 * requested tick count. After that it prints the labels the GUI components filled, splitting each
 * multi-line label into rows matched to enum order. Finally it clicks the first building and
 * prints the selection label.
 */
using System;
using System.Linq;
using UnityEngine;
using Scavenger.ModelData;

/// <summary>
/// Plays the engine's part for the village scene: builds the scene, runs N ticks and prints the
/// village.
/// </summary>
public static class Program {
	public static void Main(string[] args) {
		// The first argument is the tick count, 8 by default; int.Parse throws on a non-numeric
		// argument.
		int ticks = args.Length > 0 ? int.Parse(args[0]) : 8;

		var cameraObject = new GameObject("MapCamera");
		// 1000 units above the y = 0 plane that CameraControls pans over.
		cameraObject.transform.position = new Vector3(0f, 1000f, 0f);
		var mapCamera = cameraObject.AddComponent<Camera>();
		var cameraControls = cameraObject.AddComponent<CameraControls>();
		// On its own object: events sent to the generic handler must not reach CameraControls directly.
		new GameObject("MapEvents").AddComponent<GenericMapEventHandler>().mapCamera = mapCamera;

		new GameObject("HexSpace").AddComponent<HexSpace>();
		new GameObject("TheVillage").AddComponent<TheVillage>();

		var mainUi = new GameObject("MainUi").AddComponent<MainUi>();
		mainUi.cameraControls = cameraControls;
		mainUi.selectionLabel = Label("SelectionLabel", mainUi.transform);

		var ticker = new GameObject("Ticker").AddComponent<TickerGui>();
		ticker.progressBar = new GameObject("ProgressBar").AddComponent<UIProgressBar>();
		ticker.label = Label("YearLabel", ticker.transform);
		ticker.seasonLabel = Label("SeasonLabel", ticker.transform);
		ticker.villageNameLabel = Label("VillageNameLabel", ticker.transform);
		var runButton = new GameObject("RunButton");
		Label("Label", runButton.transform).text = "Run";

		var stats = new GameObject("Stats").AddComponent<StatsGui>();
		stats.totalLabel = Label("Total", stats.transform);
		stats.totalPlusLabel = Label("TotalPlus", stats.transform);
		stats.totalMinLabel = Label("TotalMin", stats.transform);

		var jobs = new GameObject("JobsStats").AddComponent<JobsStatsGui>();
		jobs.jobCountsLabel = Label("JobCounts", jobs.transform);
		jobs.jobSlotsLabel = Label("JobSlots", jobs.transform);

		var hexSelect = new GameObject("CurrentHexSelect").AddComponent<CurrentHexSelect>();
		new GameObject("Mesh").transform.parent = hexSelect.transform;
		hexSelect.locationLight = new GameObject("LocationLight");

		// Press Run: the button is the hovered object when its click arrives.
		Host.Play(1);
		UICamera.hoveredObject = runButton;
		// Continual ticking starts here; the loop below plays one frame at a time until tickNr
		// reaches ticks.
		ticker.ContinualTick();
		while (HexSpace.instance.tickNr < ticks) Host.Play(1);

		Console.WriteLine("Village: " + ticker.villageNameLabel.text);
		Console.WriteLine(ticker.label.text + ", " + ticker.seasonLabel.text + ", progress " + ticker.progressBar.value);
		Console.WriteLine();
		Console.WriteLine("Stuff          Total   Plus    Min");
		// Rows are read by enum position, so each label is taken as one line per Stuffs value, in
		// declaration order.
		string[] totals = Rows(stats.totalLabel.text), plus = Rows(stats.totalPlusLabel.text), min = Rows(stats.totalMinLabel.text);
		var stuffs = (Stuffs[])Enum.GetValues(typeof(Stuffs));
		for (int i = 0; i < stuffs.Length; i++) {
			Console.WriteLine(stuffs[i].ToString().PadRight(14) + totals[i].PadLeft(6) + plus[i].PadLeft(7) + min[i].PadLeft(7));
		}
		Console.WriteLine();
		Console.WriteLine("Job          Villagers  Slots");
		// The jobs columns start with a blank header line.
		string[] counts = Rows(jobs.jobCountsLabel.text).Skip(1).ToArray(), slots = Rows(jobs.jobSlotsLabel.text).Skip(1).ToArray();
		// After the skipped header, row i belongs to jobNames[i].
		var jobNames = (Jobs[])Enum.GetValues(typeof(Jobs));
		for (int i = 0; i < jobNames.Length; i++) {
			Console.WriteLine(jobNames[i].ToString().PadRight(12) + counts[i].PadLeft(10) + slots[i].PadLeft(7));
		}

		// First throws when no object's model is a Location.
		var firstBuilding = HexSpace.instance.objects.First(o => o.objectModel is Location);
		// Delivered like a UI click: to the building's object if it is active, then to the generic
		// event handler when one is set.
		UICamera.Notify(firstBuilding.gameObject, "OnClick", null);
		Console.WriteLine();
		Console.WriteLine("Selected: " + mainUi.selectionLabel.text);
	}

	/// <summary>
	/// Makes a UILabel on its own named GameObject, parented under parent.
	/// </summary>
	static UILabel Label(string name, Transform parent) {
		var label = new GameObject(name).AddComponent<UILabel>();
		label.transform.parent = parent;
		return label;
	}

	/// <summary>
	/// Splits on '\n' only; an empty label gives one empty row.
	/// </summary>
	static string[] Rows(string text) {
		return text.Split('\n');
	}
}
