/*
 * Each frame, hides the marker while the pointer is over a UI widget. Otherwise it snaps to the
 * hex under the mouse on the ground plane, stores that hex, and lifts the light 10 units above the
 * hit.
 */
using UnityEngine;

public class CurrentHexSelect : MonoBehaviour {
    public Vector2 hex;
    public GameObject mesh;
    public GameObject mapUiRoot;
    public GameObject locationLight;

    void Start() {
        mesh = transform.Find("Mesh").gameObject;
    }

    void Update() {
        if (UICamera.hoveredObject != null && UICamera.hoveredObject.GetComponent<UIWidget>() != null) {
            mesh.SetActive(false);
        } else {
            mesh.SetActive(true);
            // Project to gameobject
            var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            // This is the distance along the ray to y = 0; origin height 20 with direction y -0.5
            // gives 40.
            var distance = ray.origin.y / -ray.direction.y;
            var position = ray.GetPoint(distance);
            var hexPos = HexGrid.WorldToAxial(position);

            var currentHex = HexGrid.RoundAxialPos(hexPos);
            hex = currentHex;
            transform.position = HexGrid.AxialToWorld(currentHex);
            locationLight.transform.position = position + new Vector3(0f, 10f, 0f);
        }
    }
}
