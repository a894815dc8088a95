/*
 * Three gender values; Male is zero, the default for an unset field.
 */
namespace Scavenger.ModelData{
	public enum Gender{
		Male,
		Female,
		Trans
	}
}
