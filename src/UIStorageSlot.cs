using UnityEngine;

/// <summary>
/// This is a sample class showing a slot connected to an storage.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Storage Slot")]
public class UIStorageSlot : UIItemSlot
{
	/// <summary>
	/// Without storage the slot shows nothing, and Replace hands the item back. slot indexes into
	/// storage.
	/// </summary>
	public UIItemStorage storage;
	public int slot = 0;

	/// <summary>
	/// Get the observed item.
	/// </summary>

	override protected InvGameItem observedItem { get { return (storage != null) ? storage.GetItem(slot) : null; } }

	/// <summary>
	/// Replace the item.
	/// </summary>

	override protected InvGameItem Replace (InvGameItem item) { return (storage != null) ? storage.Replace(slot, item) : item; }
}
