// Stand-in for NGUI's UITable: lays its active children out one under another.
using UnityEngine;

public class UITable : MonoBehaviour
{
	public float rowHeight = 40f;

	public void Reposition()
	{
		int index = 0;
		foreach (Transform child in transform)
		{
			if (!child.gameObject.activeSelf) continue;
			child.localPosition = new Vector3(0f, -rowHeight * index, 0f);
			index++;
		}
	}
}
