/*
 * Settings entry: on click it blanks the label and, after 0.2 seconds, says that settings are
 * unavailable.
 */
using UnityEngine;
using System.Collections;

public class SettingMenuItem : MonoBehaviour {
	public UILabel textLabel;

	public void OnClick() {
		// Unlike the other menu items, this coroutine runs on this component itself.
		StartCoroutine(DoThing());
	}

	public IEnumerator DoThing() {
		textLabel.text = string.Empty;
		yield return new WaitForSeconds(0.2f);
		textLabel.text = "Perception configuration adjustment for this reality transponder is currently... unavailable.\n\nI am terribly sorry.";
	}
}
