/*
 * Accepts the tutorial assistant offer. It brings back the transposition option and main list,
 * hides the tutorial options, and after 0.2 seconds shows the reply and suggests an exit node.
 */
using UnityEngine;
using System.Collections;

public class OkTutorialMenuItem : MonoBehaviour {
	public UILabel textLabel;
	public UITable mainOptionList;
	public GameObject transpositionOption;
	public UITable tutorialOptionList;
	public UIInput nodeInput;

	public void OnClick() {
		textLabel.StartCoroutine(DoThing());
	}

	public IEnumerator DoThing() {
		transpositionOption.SetActive(true);
		mainOptionList.gameObject.SetActive(true);
		mainOptionList.Reposition();
		tutorialOptionList.gameObject.SetActive(false);
		textLabel.text = string.Empty;
		yield return new WaitForSeconds(0.2f);
		textLabel.text = "Coming right up! Nnnjrrrr... there.\n\nEmergency Reality Assistant installed. Very limited capacity, I am afraid. Best I could do, considering the circumstances.\n\nNow, an exit node. I would suggest \"Tutorial\", if you are unsure. Sounds like a lovely place.";
		// The input is filled only after the delay, together with the text that suggests
		// "Tutorial".
		nodeInput.value = "Tutorial";
	}
}
