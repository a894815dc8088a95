/*
 * A location housing twenty occupants and employing five merchants, using clay-house material.
 */
using UnityEngine;

namespace Scavenger.ModelData{
	public class Inn : Location{
		public Inn(){
			housingCapacity = 20;
			jobCapacity = 5;
			forJob = Jobs.Merchant;
			prefabModel = "Prefabs/Models/House3Model";
			prefabModelMaterial = "Materials/Models/HousesClay";
			name = "Inn";
		}
	}
}
