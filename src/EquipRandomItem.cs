using UnityEngine;

/// <summary>
/// This script is attached to the Randomize button.
/// It equips a random item to the specified InvEquipment each time OnClick() is called.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	public InvEquipment equipment;

	void OnClick ()
	{
		// Does nothing without a target equipment or with an empty first database list.
		if (equipment == null) return;

		// A real implementation would obviously check to make sure that the items are equippable
		var list = InvDatabase.list[0].items;

		if (list.Count == 0) return;

		// Create a new equipment item
		int maxQuality = 12;
		int rand = Random.Range(0, list.Count);
		var item = list[rand];

		// The list index is used as the item ID. Quality is 0 to 11, because the integer Range
		// excludes maxQuality.
		InvGameItem gameItem = new InvGameItem(rand, item);
		gameItem.quality = (InvGameItem.Quality)Random.Range(0, maxQuality);
		gameItem.itemLevel = NGUITools.RandomRange(item.minItemLevel, item.maxItemLevel);

		// Equip the item
		equipment.Equip(gameItem);
	}
}
