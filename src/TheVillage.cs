using UnityEngine;
using Scavenger.ModelData;

/// <summary>
/// Starts the village game: founds a community with its buildings and villagers, and puts each
/// building on the map. The scene makes HexSpace first.
/// </summary>
public class TheVillage : MonoBehaviour {
	public static TheVillage instance;
	public Community community;
	public int seed = 1;
	public int founders = 8;

	public void Awake () {
		instance = this;
		community = new Community();
		community.LocationAdd += OnLocationAdd;
		community.Generate(new Scavenger.Random(seed));

		Found(new FarmHouse(), new Vector2(0, 0));
		Found(new FarmField(), new Vector2(0, 0));
		Found(new Workshop(), new Vector2(0, 0));
		Found(new FarmField(), new Vector2(1, 0));
		Found(new Inn(), new Vector2(0, 1));

		for (int i = 0; i < founders; i++) {
			Villager villager = new Villager();
			// Adults of 17 to 44 years; four ticks make a year.
			villager.bornAt = -4 * community.random.Next(17, 45);
			villager.Generate(community.random.Branch());
			community.AddVillager(villager, "Founder.");
			villager.addStuff(Stuffs.Food, 12, "Brought along.");
		}
	}

	protected void Found(Location location, Vector2 hexPos) {
		location.hexPos = hexPos;
		location.Generate(community.random.Branch());
		community.AddLocation(location, "Founded.");
	}

	protected void OnLocationAdd(Location location) {
		HexObject hexObject = new GameObject(location.name).AddComponent<HexObject>();
		hexObject.SetObjectModel(location);
	}
}
