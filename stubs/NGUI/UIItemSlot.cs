// Stand-in for NGUI's inventory sample UIItemSlot: a slot that shows an item; a click swaps the
// item the cursor holds with the slot's.
using UnityEngine;

public abstract class UIItemSlot : MonoBehaviour
{
	// The item the cursor holds.
	public static InvGameItem heldItem;

	static UIItemSlot()
	{
		Host.Cleared += () => heldItem = null;
	}

	protected abstract InvGameItem observedItem { get; }

	protected abstract InvGameItem Replace(InvGameItem item);

	public void OnClick()
	{
		heldItem = Replace(heldItem);
	}
}
