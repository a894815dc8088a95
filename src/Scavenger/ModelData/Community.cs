/*
 * Keeps a settlement's locations and villagers plus a market stock of each Stuffs kind, and logs
 * every nonzero stock change. addStuff and removeStuff change the market and add to per-tick gain
 * and loss tallies, which TickStart clears on every tick but tick 0. TickFinish rebuilds
 * totalStuff as the market plus the stats of living villagers. getStuff draws first from the
 * market, then from merchants, then from all villagers.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Scavenger.ModelData{
	public class Community : ObjectModel{
		
		public delegate void LocationAddHandler(Location location);
		public event LocationAddHandler LocationAdd = delegate {};
		public int wealth;
		public int food;
		public int goods;
		public List<Location> locations = new List<Location>();
		public List<Location> abandonedLocations = new List<Location>();
		public List<Villager> villagers = new List<Villager>();
		public Stats market = new Stats();
		public Stats totalStuffPlus = new Stats();
		public Stats totalStuffMin = new Stats();
		public Stats totalStuff = new Stats();
		public Community(){
			markovNamesResource = "NameLists/Villages";
		}
		public void addStuff(Stuffs stuff, int amount, string reason="?", int importance=1){
			market[stuff]+= amount;
			totalStuffPlus[stuff]+= amount;
			if(amount != 0){
				Log(this, "+"+amount+" "+stuff+" - "+reason, importance);
			}
		}
		public void removeStuff(Stuffs stuff, int amount, string reason="?", int importance=1){
			market[stuff]-= amount;
			totalStuffMin[stuff]+= amount;
			if(amount != 0){
				Log(this, "-"+amount+" "+stuff+" - "+reason, importance);
			}
		}
		public override void TickStart(){
			base.TickStart();
			// On tick 0 the tallies are kept, so anything recorded before the first tick stays in
			// that tick's gain and loss figures.
			if(HexSpace.instance.tickNr!=0){
				totalStuffMin.Reset();
				totalStuffPlus.Reset();
			}
		}
		public override void TickFinish(){
			// Reset comes first because AddStats only adds, so totals would otherwise build up
			// across ticks.
			totalStuff.Reset();
			totalStuff.AddStats(market);
			foreach(Villager v in villagers){
				if(v.alive == false) continue;
				totalStuff.AddStats(v.stats);
			}
		}
		/// <summary>
		/// Returns the amount actually gathered. Only Food, Goods and Wealth come from the market.
		/// Merchants are asked first at distance+1, then every villager, merchants again included,
		/// at distance+2, each for whatever is still missing. Example: require 10 with 4 food in
		/// the market removes 4, and merchants are asked for 6.
		/// </summary>
		public int getStuff(Stuffs stuff, int require, int distance, string reason="?"){
			int gotten = require;
			if(require > 0){
				int diff;
				switch(stuff){
					case Stuffs.Food: case Stuffs.Goods: case Stuffs.Wealth:
						diff = Mathf.Min(market[stuff], require);
						removeStuff(stuff, diff, reason);
						require-= diff;
					break;
				}
			}
			foreach(Villager v in random.Shuffle(villagers.Where(x=> x.job == Jobs.Merchant))){
				require-= v.getStuff(stuff, require, distance+1);
			}
			foreach(Villager v in random.Shuffle(villagers)){
				require-= v.getStuff(stuff, require, distance+2);
			}
			return gotten - require;
		}
		/// <summary>
		/// A location takes a segment from 0 to 2 that no other location on the same hex uses, and
		/// gets a random rotation between -5 and 5. LocationAdd is raised last, so handlers see
		/// community and log forwarding already set.
		/// </summary>
		public void AddLocation(Location location, string reason="?"){
			List<int> remainingSegments = new List<int>{0,1,2};
			foreach(Location l in locations){
				if(l.hexPos == location.hexPos){
					remainingSegments.Remove(l.hexSegment);
				}
			}
			location.hexSegment = random.Pick(remainingSegments);
			location.rotation = random.NextFloat(-5f,5f);

			locations.Add(location);
			location.community = this;
			location.LogEmit+= Log;
			LocationAdd(location);
		}
		public void AddVillager(Villager villager, string reason="?"){
			villagers.Add(villager);
			villager.community = this;
			villager.LogEmit+= Log;
			// Villagers are counted as a Stuffs kind in the market, so headcount shows in the
			// totals and tallies.
			addStuff(Stuffs.Villagers,1, reason, 1);
		}
	}
}
