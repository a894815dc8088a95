/*
 * A farm location with five farmer jobs, no housing and the field model.
 */
namespace Scavenger.ModelData{
	public class FarmField : Location{
		public FarmField(){
			housingCapacity = 0;
			jobCapacity = 5;
			forJob = Jobs.Farmer;
			prefabModel = "Prefabs/Models/FieldModel";
			prefabModelMaterial = string.Empty;
			name = "Farm field";
		}
	}
}
