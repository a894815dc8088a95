/*
 * A farm location housing ten occupants with two farmer jobs, using stone-house material.
 */
namespace Scavenger.ModelData{
	public class FarmHouse : Location{
		public FarmHouse(){
			housingCapacity = 10;
			jobCapacity = 2;
			forJob = Jobs.Farmer;
			prefabModel = "Prefabs/Models/House1Model";
			prefabModelMaterial = "Materials/Models/HousesStone";
			name = "Farm house";
		}
	}
}
