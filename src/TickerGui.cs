/*
 * Shows the village name, a progress bar for the running tick, and the year and season after each
 * tick. It also gives buttons a way to request a single tick or toggle continuous ticking on
 * HexSpace.
 */
using UnityEngine;

public class TickerGui : MonoBehaviour {

	public UIProgressBar progressBar;
	public UILabel label;
	public UILabel seasonLabel;
	public UILabel villageNameLabel;
	public int tickNr = 0;

	// Use this for initialization
	public void Start () {
		HexSpace.instance.TickStart += TickStart;
		HexSpace.instance.TickFinish += TickFinish;
		villageNameLabel.text = TheVillage.instance.community.name;

	}

	public void  TickStart() {
		iTween.ValueTo(this.gameObject, iTween.Hash(
			"from", 0.0f,
			"to", 1.0f,
			"time", HexSpace.instance.tickDuration,
			"easetype", iTween.EaseType.linear,
			"onupdate", "UpdateProgress"));
	}

	public void UpdateProgress(float progress) {
		progressBar.value = progress;
	}

	public void  TickFinish () {
		tickNr++;
		// Integer division makes four ticks a year. For example, tick 7 gives year 1 and tick 8
		// gives year 2.
		label.text = "Year: " + Mathf.FloorToInt(tickNr / 4).ToString();
		Season season = HexSpace.instance.season;
		seasonLabel.text = "Season: " + season.ToString();

	}

	public void  OneTick() {
		// Only sets the flag. HexSpace decides when the single tick runs.
		HexSpace.instance.oneTick = true;
	}

	public void  ContinualTick() {
		HexSpace.instance.continualTick = !HexSpace.instance.continualTick;
		// Relabels the hovered button, which is the one just clicked: "Stop" while ticking runs,
		// "Run" while it is paused.
		UICamera.hoveredObject.GetComponentInChildren<UILabel>().text = HexSpace.instance.continualTick ? "Stop" : "Run";
	}
}
