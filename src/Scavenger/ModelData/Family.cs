/*
 * Groups villagers under a generated surname, with Markov settings tuned for shorter names.
 */
using System.Collections.Generic;

namespace Scavenger.ModelData{
	public class Family : ObjectModel{
		public int fate; 
		public List<Villager> members = new List<Villager>();

		public Family(){
			markovNamesResource = "NameLists/surnames-short";
			
			markovNamesChunk = 5;
			markovNamesMin = 5;
			markovNamesMax = 12;
		}
	}
}
