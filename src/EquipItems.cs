using UnityEngine;

/// <summary>
/// Assigns items to the inventory via script.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
	public int[] itemIDs;

	/// <summary>
	/// Runs once. It equips the listed items, adding an InvEquipment if none is present, then
	/// removes this component even when the list is empty.
	/// </summary>
	void Start ()
	{
		if (itemIDs != null && itemIDs.Length > 0)
		{
			// If this component has an InvEquipment attached, try to equip these items automatically
			InvEquipment eq = GetComponent<InvEquipment>();
			if (eq == null) eq = gameObject.AddComponent<InvEquipment>();

			// Create all equipment items
			for (int i = 0, imax = itemIDs.Length; i < imax; ++i)
			{
				int id = itemIDs[i];
				InvBaseItem iti = InvDatabase.FindByID(id);

				if (iti != null)
				{
					InvGameItem item = new InvGameItem(id, iti);
					// The integer Range excludes the maximum, so quality is 0 to 11.
					item.quality = (InvGameItem.Quality)UnityEngine.Random.Range(0, 12);
					item.itemLevel = NGUITools.RandomRange(iti.minItemLevel, iti.maxItemLevel);
					eq.Equip(item);
				}
				else Debug.LogWarning("Can't resolve the item ID of " + id);
			}
		}
		Destroy(this);
	}
}
