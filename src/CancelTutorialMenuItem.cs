/*
 * Leaves the tutorial offer: it restores the transposition option and main list, hides the
 * tutorial options, and shows the follow-up text after 0.2 seconds.
 */
using UnityEngine;
using System.Collections;

public class CancelTutorialMenuItem : MonoBehaviour {
	public UILabel textLabel;
	public UITable mainOptionList;
	public GameObject transpositionOption;
	public UITable tutorialOptionList;

	public void OnClick() {
		textLabel.StartCoroutine(DoThing());
	}

	public IEnumerator DoThing() {
		transpositionOption.SetActive(true);
		mainOptionList.gameObject.SetActive(true);
		// Reposition runs after transpositionOption is turned back on, so the table lays out that
		// row too.
		mainOptionList.Reposition();
		tutorialOptionList.gameObject.SetActive(false);
		textLabel.text = string.Empty;
		yield return new WaitForSeconds(0.2f);
		textLabel.text = "Well that is more than I can say at the moment!\n\nStill, not much time to dally, is there an exit node you prefer for transposition?";
	}
}
