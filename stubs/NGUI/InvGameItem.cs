// Stand-in for NGUI's inventory sample InvGameItem: one item made from a base item.
public class InvGameItem
{
	public enum Quality
	{
		Broken,
		Cursed,
		Damaged,
		Worn,
		Plain,
		Sturdy,
		Polished,
		Fine,
		Superior,
		Enchanted,
		Epic,
		Legendary,
	}

	public int id;
	public InvBaseItem baseItem;
	public int itemLevel = 1;
	public Quality quality = Quality.Plain;

	public InvGameItem(int id, InvBaseItem baseItem)
	{
		this.id = id;
		this.baseItem = baseItem;
	}
}
