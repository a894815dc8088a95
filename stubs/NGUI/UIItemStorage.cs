// Stand-in for NGUI's inventory sample UIItemStorage: a fixed number of numbered item places.
using System.Collections.Generic;
using UnityEngine;

public class UIItemStorage : MonoBehaviour
{
	public int maxItemCount = 8;

	List<InvGameItem> mItems = new List<InvGameItem>();

	public InvGameItem GetItem(int slot)
	{
		return (slot >= 0 && slot < mItems.Count) ? mItems[slot] : null;
	}

	// Puts the item in place slot and returns the one it replaced; out of range, returns the item.
	public InvGameItem Replace(int slot, InvGameItem item)
	{
		if (slot < 0 || slot >= maxItemCount) return item;
		while (mItems.Count <= slot) mItems.Add(null);
		InvGameItem previous = mItems[slot];
		mItems[slot] = item;
		return previous;
	}
}
