/*
 * Five jobs; Program prints one table row per value, in this order.
 */
namespace Scavenger.ModelData{
	public enum Jobs{
		Farmer,
		Artisan,
		Merchant,
		Warrior,
		Unemployed
	}
}
