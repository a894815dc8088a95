/*
 * Shows tick progress: a bar filled over each tick's duration and a label with the number of
 * finished ticks.
 */
using UnityEngine;

public class TacticalTickerGui : MonoBehaviour {

	public UIProgressBar progressBar;
	public UILabel label;
	public int tickNr = 0;

	public void Start () {
		HexSpace.instance.TickStart += TickStart;
		HexSpace.instance.TickFinish += TickFinish;
	}

	public void TickStart() {
		// Each frame iTween calls UpdateProgress by name with a value going linearly from 0 to 1
		// over HexSpace.tickDuration.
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
		// Counts only ticks that finish while this component is subscribed.
		tickNr++;
		label.text = "Tick: " + tickNr.ToString();
	}
}
