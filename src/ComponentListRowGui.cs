/*
 * An empty component with no fields or methods yet.
 */
using UnityEngine;
using System.Security;

public class ComponentListRowGui : MonoBehaviour {
	
}
