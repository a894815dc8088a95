// Stand-in for NGUI's inventory sample InvBaseItem: an item kind in a database, with the
// equipment slot it goes in and its level range.
public class InvBaseItem
{
	public enum Slot
	{
		None,
		Weapon,
		Shield,
		Body,
		Shoulder,
		Bracers,
		Boots,
		Trinket,
	}

	public string name;
	public Slot slot = Slot.None;
	public int minItemLevel = 1;
	public int maxItemLevel = 1;
}
