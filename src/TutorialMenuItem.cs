/*
 * Tutorial entry whose click only hides the dialog widget. DoThing, if started elsewhere, swaps
 * the main list for the tutorial options and shows the assistant offer after 0.2 seconds.
 */
using UnityEngine;
using System.Collections;

public class TutorialMenuItem : MonoBehaviour {
	public UILabel textLabel;
	public UITable mainOptionList;
	public UITable tutorialOptionList;
	public UIWidget dialog;

	public void OnClick() {
		dialog.gameObject.SetActive(false);
	}

	public IEnumerator DoThing() {
		tutorialOptionList.gameObject.SetActive(true);
		mainOptionList.gameObject.SetActive(false);
		textLabel.text = string.Empty;
		yield return new WaitForSeconds(0.2f);
		textLabel.text = "I am sorry, the distortion might be affecting memory-access.\n\nIf you desire, an emergency assistant can be temporarily added to your pattern, to assist with memory reclamation.";
	}
}
