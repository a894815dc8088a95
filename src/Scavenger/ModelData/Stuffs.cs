/*
 * Eight kinds of stuff; Program prints one totals row for each, in order.
 */
namespace Scavenger.ModelData{
	public enum Stuffs{
		Food,
		Goods,
		Wealth,
		Villagers,
		Happiness,
		Health,
		MaxHealth,
		Strength
	}
}
