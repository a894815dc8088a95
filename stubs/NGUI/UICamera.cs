// Stand-in for NGUI's UICamera: the event statics and Notify, which delivers an event to its
// target (or to fallThrough when there is none), then to the generic event handler.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public static GameObject hoveredObject;
	public static GameObject genericEventHandler;
	public static GameObject fallThrough;
	public static Camera currentCamera;

	static UICamera()
	{
		Host.Cleared += () =>
		{
			hoveredObject = null;
			genericEventHandler = null;
			fallThrough = null;
			currentCamera = null;
		};
	}

	public static void Notify(GameObject go, string funcName, object obj)
	{
		GameObject receiver = (go != null && go.activeSelf) ? go : fallThrough;
		if (receiver != null) receiver.SendMessage(funcName, obj);
		if (genericEventHandler != null && genericEventHandler != receiver) genericEventHandler.SendMessage(funcName, obj);
	}
}
