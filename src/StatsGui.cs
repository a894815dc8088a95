/*
 * After each finished HexSpace tick, rebuilds three labels from the community's total, plus and
 * minus dictionaries, one line per entry.
 */
using UnityEngine;
using Scavenger;

public class StatsGui : MonoBehaviour {
	public UILabel totalLabel;
	public UILabel totalPlusLabel;
	public UILabel totalMinLabel;

	public void Start () {
		HexSpace.instance.TickFinish += UpdateStats;
	}

	public void UpdateStats() {
		totalLabel.text = string.Empty;
		totalPlusLabel.text = string.Empty;
		totalMinLabel.text = string.Empty;
		foreach (int total in TheVillage.instance.community.totalStuff.Values) {
			totalLabel.text += total + "\n";
		}
		foreach (int totalPlus in TheVillage.instance.community.totalStuffPlus.Values) {
			// Only positive values are shown. For example, 3 becomes "+3", while 0 or a negative
			// value leaves an empty line so the rows stay aligned.
			totalPlusLabel.text += (totalPlus > 0 ? "+" + totalPlus : "") + "\n";
		}
		foreach (int totalMin in TheVillage.instance.community.totalStuffMin.Values) {
			totalMinLabel.text += (totalMin > 0 ? "-" + totalMin : "") + "\n";
		}
	}
}
