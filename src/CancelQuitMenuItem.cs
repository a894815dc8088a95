/*
 * Cancels the quit prompt: on click it shows the main option list again, hides the quit options,
 * blanks the text label and, after 0.2 seconds, fills it with the story text.
 */
using UnityEngine;
using System.Collections;

public class CancelQuitMenuItem : MonoBehaviour {
	public UILabel textLabel;
	public UITable mainOptionList;
	public UITable quitOptionList;

	public void OnClick() {
		// The coroutine runs on the label, not on this item, so it keeps going if this item's
		// GameObject is deactivated by the list swap.
		textLabel.StartCoroutine(DoThing());
	}

	public IEnumerator DoThing() {
		mainOptionList.gameObject.SetActive(true);
		quitOptionList.gameObject.SetActive(false);
		textLabel.text = string.Empty;
		yield return new WaitForSeconds(0.2f);
		textLabel.text = "Your death was unexpected. \nIn the prime of your life, you were found brutally murdered in the fields outside your village. Attacked by savage bears, they say. As the strong, fearless leader of your village, you were given extraordinary burial honors.\n\nBut you remember your last moments well, the look of alien hatred in the demons eyes was harsh and real.\nThey should not exist, not anymore. You had seen too much, and you came so close to warning the village.\n\nAs the next world pulls, you hold on...";
	}
}
