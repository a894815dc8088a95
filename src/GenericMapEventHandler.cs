/*
 * Registers as NGUI's generic event handler and passes scroll input over the map camera to the
 * camera controls.
 */
using UnityEngine;
 
public class GenericMapEventHandler : MonoBehaviour {
	public Camera mapCamera;

    public static bool eventHandled = false;
 
   	public void Start () {
        UICamera.genericEventHandler = gameObject;
	}
 
 	public void Update() {
		// The static flag is cleared every frame, so a handler that sets it blocks map scrolling
		// only for that frame.
		eventHandled = false;
	}
 
	public void OnScroll(float delta) {
		if (UICamera.currentCamera == mapCamera && !eventHandled) {
		    MainUi.instance.cameraControls.OnScroll(delta);
		}
	}
}
