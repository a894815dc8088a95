// Stand-in for NGUI's inventory sample InvEquipment: the items worn, one per slot.
using System.Collections.Generic;
using UnityEngine;

public class InvEquipment : MonoBehaviour
{
	Dictionary<InvBaseItem.Slot, InvGameItem> mItems = new Dictionary<InvBaseItem.Slot, InvGameItem>();

	// Puts the item in its base item's slot; returns the item it replaced (or the item itself
	// when it has no slot).
	public InvGameItem Equip(InvGameItem item)
	{
		if (item == null || item.baseItem == null) return item;
		return Replace(item.baseItem.slot, item);
	}

	// Swaps only when the item fits the slot (null empties it); returns the slot's old item, or
	// the given item when it does not fit.
	public InvGameItem Replace(InvBaseItem.Slot slot, InvGameItem item)
	{
		if (slot == InvBaseItem.Slot.None) return item;
		if (item != null && (item.baseItem == null || item.baseItem.slot != slot)) return item;
		InvGameItem previous = GetItem(slot);
		if (item == null) mItems.Remove(slot);
		else mItems[slot] = item;
		return previous;
	}

	public InvGameItem GetItem(InvBaseItem.Slot slot)
	{
		InvGameItem item;
		return mItems.TryGetValue(slot, out item) ? item : null;
	}
}
