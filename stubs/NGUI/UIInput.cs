// Stand-in for NGUI's UIInput: an input field that holds its text.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public string value = string.Empty;
}
