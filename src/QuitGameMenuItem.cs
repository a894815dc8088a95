/*
 * Opens the quit prompt. It swaps the main list for the quit options and, after 0.2 seconds,
 * replaces the label text. The label is not cleared first, so the old text stays up during the
 * wait.
 */
using UnityEngine;
using System.Collections;

public class QuitGameMenuItem : MonoBehaviour {
	public UILabel textLabel;
	public UITable mainOptionList;
	public UITable quitOptionList;

	public void OnClick() {
		textLabel.StartCoroutine(DoThing());
	}

	public IEnumerator DoThing() {
		quitOptionList.gameObject.SetActive(true);
		mainOptionList.gameObject.SetActive(false);
		yield return new WaitForSeconds(0.2f);
		textLabel.text = "You depart from this realm, and in the fog of time and space, you hear your kin scream and be extinguished.";
	}
}
