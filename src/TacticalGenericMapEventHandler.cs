/*
 * Registers as the UI generic event handler and forwards presses and scrolls to the camera
 * controls only when they come from mapCamera and are not yet marked handled.
 */
using UnityEngine;

public class TacticalGenericMapEventHandler : MonoBehaviour {

    public Camera mapCamera;
    public static bool eventHandled = false;

    public void Start() {
        UICamera.genericEventHandler = gameObject;
    }

    public void Update() {
        // Cleared each frame so a flag set earlier does not block later input.
        eventHandled = false;
    }

    public void OnPress(bool isDown) {
        if (UICamera.currentCamera == mapCamera && !eventHandled)
            MainUi.instance.cameraControls.OnPress(isDown);
    }

    public void OnScroll(float delta) {
        if (UICamera.currentCamera == mapCamera && !eventHandled)
            MainUi.instance.cameraControls.OnScroll(delta);
    }
}
