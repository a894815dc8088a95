using UnityEngine;

public class TacticalFallbackEventHandler : MonoBehaviour {

	public void Start () 
    {
        // NGUI sends input that hits no widget here.
        UICamera.fallThrough = gameObject;
    }

    public void OnPress(bool isDown)
    {
        // Marks the event taken so the generic handler does not forward it again this frame.
        GenericMapEventHandler.eventHandled = true;
        MainUi.instance.cameraControls.OnPress(isDown);
    }

    public void OnDrag(Vector2 delta)
    {
        GenericMapEventHandler.eventHandled = true;
        // The drag delta is not passed on.
        MainUi.instance.cameraControls.OnDrag();
    }

    public void OnScroll(float delta)
    {
        GenericMapEventHandler.eventHandled = true;
        MainUi.instance.cameraControls.OnScroll(delta);
    }
}
