using UnityEngine;

/// <summary>
/// Zooms the map camera on scroll and pans it on drag, keeping the pressed ground point under the
/// mouse.
/// </summary>
public class CameraControls : MonoBehaviour {
	public float zoomSpeed = 100f;
	protected Vector3 pressPoint;

	public void OnScroll(float delta) {
		transform.position -= new Vector3(0f, delta * zoomSpeed, 0f);
	}

	public void OnPress(bool isDown) {
		if (isDown) {
			pressPoint = GroundPoint();
		}
	}

	public void OnDrag() {
		Vector3 offset = pressPoint - GroundPoint();
		transform.position += new Vector3(offset.x, 0f, offset.z);
	}

	// The point on the plane y = 0 under the mouse.
	protected Vector3 GroundPoint() {
		var ray = GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
		return ray.GetPoint(ray.origin.y / -ray.direction.y);
	}
}
