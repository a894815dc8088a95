/*
 * Spins the background camera around its local z axis without end. Each very long Go tween
 * restarts itself when it completes.
 */
using UnityEngine;

public class RotateBackground : MonoBehaviour {

	public Camera backgroundCamera;
	public GoTween tween;

	void Start () {
		doRotate(null);
	}

	private void doRotate(AbstractGoTween tween){
		if (tween != null){
			tween.destroy();
		}
		// The camera turns 1,000,000 degrees over 1,000,000 seconds, about one degree per second.
		// onComplete calls doRotate with the finished tween, which destroys it and starts a new
		// one.
		this.tween = Go.to(backgroundCamera.transform, 1000000.0f, new GoTweenConfig().localRotation(new Vector3(0,0,1000000.0f), true).onComplete(this.doRotate));
	}

	void Update () {

	}
}
