/*
 * A building or site on a hex that houses occupants and employs workers up to stated capacities,
 * with at most one owner. AddOccupant and AddWorker first take a villager out of their previous
 * location. If the location has no owner, that villager becomes its owner. abandon clears the
 * owner and records the location in its community's abandoned list. Logs are cleared at each tick
 * start, so they hold only messages from the current tick.
 */
using System.Collections.Generic;
using Random = UnityEngine.Random;
using UnityEngine;

namespace Scavenger.ModelData{
	public class Location : ObjectModel{
		public Vector2 hexPos;
		public int hexSegment; // 0 to 2, 120 degrees each

		public float rotation;
		public Community community;
		public List<Villager> occupants = new List<Villager>();
		public List<Villager> workers = new List<Villager>();
		public Villager owner=null;
		public int housingCapacity = 5;
		public int jobCapacity = 5;
		public Jobs forJob;
		public Location(){
			prefabModel = "Prefabs/Models/House1Model";
		}
		
		/// <summary>
		/// Example: "Inn - Occupants: 3/20 - Merchant: 1/5 - Abandoned". An owner needs a family
		/// set, because its surname is read.
		/// </summary>
		public override string GetLineDesc(){
			string desc = base.GetLineDesc();
			if(housingCapacity > 0){
				desc+= " - Occupants: "+occupants.Count+"/"+housingCapacity;
			}
			if(jobCapacity > 0){
				desc+= " - "+forJob+": "+workers.Count+"/"+jobCapacity;
			}
			if(owner != null){
				desc+= " - Owner: "+owner.name+" "+owner.family.name;
			}else{
				desc+= " - Abandoned";
			}
			return desc;
		}
		/// <summary>
		/// Keeps both sides of ownership in sync. v must be non-null because its ownedLocations is
		/// used, so use abandon to clear ownership.
		/// </summary>
		public void setOwner(Villager v){
			if(owner != null) owner.ownedLocations.Remove(this);
			owner = v;
			owner.ownedLocations.Add(this);
		}
        public override void TickStart()
        {
            base.TickStart();
            logs.Clear();
        }
        public int GetHousingLeft(){
			return housingCapacity - occupants.Count;
		}
		/// <summary>
		/// Needs community set, which Community.AddLocation does.
		/// </summary>
		public void abandon(){
			if(owner != null) owner.ownedLocations.Remove(this);
			owner = null;
			community.abandonedLocations.Add(this);
		}
		public void AddOccupant(Villager villager){
			if(villager.livesAt != null){
				villager.livesAt.RemoveOccupant(villager);
			}
			// This location subscribes to the villager's logs before the move message, so that
			// message also reaches it. RemoveOccupant undoes the subscription.
			villager.LogEmit+= Log;
			villager.livesAt = this;
			occupants.Add(villager);
			villager.Log(villager, "Moved into "+name, 1);
			if(owner == null) {
				setOwner(villager);
				villager.Log(villager, "Became owner of "+name, 1);
			}
		}
		public void AddWorker(Villager villager){
			if(villager.worksAt != null){
				villager.worksAt.RemoveWorker(villager);
			}
			villager.worksAt = this;
			workers.Add(villager);
			if(owner == null) {
				setOwner(villager);
			}
		}
		/// <summary>
		/// Removing a villager who is not an occupant does nothing, so no log message and no
		/// unsubscribing happen.
		/// </summary>
		public void RemoveOccupant(Villager villager){
			if(occupants.Contains(villager)){
				villager.livesAt = null;
				occupants.Remove(villager);
				villager.LogEmit-= Log;
				villager.Log(villager, "Moved out of "+name, 1);
			}
		}
		public void RemoveWorker(Villager villager){
			if(workers.Contains(villager)){
				villager.worksAt = null;
				workers.Remove(villager);
			}
		}
	}
}
