using UnityEngine;

/// <summary>
/// Sample that rocks its object around x with iTween, back and forth.
/// </summary>
public class RotateSample : MonoBehaviour {
	void Start () {
		iTween.RotateBy(gameObject, iTween.Hash("x", .25, "easeType", "easeInOutBack", "loopType", "pingPong", "delay", .4));
	}
}
