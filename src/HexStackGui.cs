/*
 * Keeps a text string and mirrors each change into the attached TextMesh.
 */
using UnityEngine;

public class HexStackGui : MonoBehaviour {
    public TextMesh textMesh;
    public bool isUpdated = false;
    public string text = string.Empty;
    public void SetText(string text) {
        this.text = text;
        textMesh.text = text;
    }

    public string GetText() {
        return text;
    }
}
