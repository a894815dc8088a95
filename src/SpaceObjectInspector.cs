using UnityEngine;

/// <summary>
/// An empty component with no fields or methods yet.
/// </summary>
public class SpaceObjectInspector : MonoBehaviour {
	
}
