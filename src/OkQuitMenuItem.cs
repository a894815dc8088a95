/*
 * Quits the application when clicked. This does nothing inside the editor.
 */
using UnityEngine;

public class OkQuitMenuItem : MonoBehaviour {
	public void OnClick() {
		Application.Quit();
	}
}
