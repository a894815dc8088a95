/*
 * Registers itself as the UI fall-through target, so presses, drags and scrolls that no widget
 * catches arrive here. Each handler sets both map handlers' eventHandled flags and passes the
 * input on to the camera controls.
 */
using UnityEngine;

public class TacticalFallbackEventHandler : MonoBehaviour {

	public void Start () 
    {
        UICamera.fallThrough = gameObject;
    }

    public void OnPress(bool isDown)
    {
        // Marks the event taken so the generic handlers do not forward it again this frame.
        GenericMapEventHandler.eventHandled = TacticalGenericMapEventHandler.eventHandled = true;
        MainUi.instance.cameraControls.OnPress(isDown);
    }

    public void OnDrag(Vector2 delta)
    {
        GenericMapEventHandler.eventHandled = TacticalGenericMapEventHandler.eventHandled = true;
        MainUi.instance.cameraControls.OnDrag();
    }

    public void OnScroll(float delta)
    {
        GenericMapEventHandler.eventHandled = TacticalGenericMapEventHandler.eventHandled = true;
        MainUi.instance.cameraControls.OnScroll(delta);
    }
}
