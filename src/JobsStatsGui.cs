/*
 * After each finished HexSpace tick, counts the living villagers per job and adds up the job
 * capacity of the community's locations per job. It then writes both tables to two labels, one row
 * per job.
 */
using UnityEngine;
using System.Collections.Generic;
using Scavenger.ModelData;

public class JobsStatsGui : MonoBehaviour {
	public UILabel jobCountsLabel;
	public UILabel jobSlotsLabel;

	public void Start () {
		HexSpace.instance.TickFinish += UpdateStats;
	}

	public void UpdateStats() {
		Dictionary<Jobs, int> jobCounts = new Dictionary<Jobs, int>();
		foreach (Villager villager in TheVillage.instance.community.villagers) {
			// Dead villagers are skipped, so only living ones count.
			if (!villager.alive) continue;
			if (!jobCounts.ContainsKey(villager.job)) {
				jobCounts.Add(villager.job, 0);
			}
			jobCounts[villager.job] += 1;
		}

		Dictionary<Jobs, int> jobSlots = new Dictionary<Jobs, int>();
		foreach (Location location in TheVillage.instance.community.locations) {
			if (!jobSlots.ContainsKey(location.forJob)) {
				jobSlots.Add(location.forJob, 0);
			}
			// Capacities are added up per job. For example, two Farmer locations with capacities 3
			// and 2 give a Farmer total of 5.
			jobSlots[location.forJob] += location.jobCapacity;
		}

		// Both labels start with a blank line. Then come Farmer, Artisan, Merchant, Warrior and
		// Unemployed in that fixed order. A job with no entries gets an empty line so the rows
		// stay aligned, and jobs outside these five are counted but not shown.
		jobCountsLabel.text = "\n";
		jobSlotsLabel.text = "\n";

		jobCountsLabel.text += jobCounts.ContainsKey(Jobs.Farmer) ? jobCounts[Jobs.Farmer] + "\n" : "\n";
		jobCountsLabel.text += jobCounts.ContainsKey(Jobs.Artisan) ? jobCounts[Jobs.Artisan] + "\n" : "\n";
		jobCountsLabel.text += jobCounts.ContainsKey(Jobs.Merchant) ? jobCounts[Jobs.Merchant] + "\n" : "\n";
		jobCountsLabel.text += jobCounts.ContainsKey(Jobs.Warrior) ? jobCounts[Jobs.Warrior] + "\n" : "\n";
		jobCountsLabel.text += jobCounts.ContainsKey(Jobs.Unemployed) ? jobCounts[Jobs.Unemployed] + "\n" : "\n";

		jobSlotsLabel.text += jobSlots.ContainsKey(Jobs.Farmer) ? jobSlots[Jobs.Farmer] + "\n" : "\n";
		jobSlotsLabel.text += jobSlots.ContainsKey(Jobs.Artisan) ? jobSlots[Jobs.Artisan] + "\n" : "\n";
		jobSlotsLabel.text += jobSlots.ContainsKey(Jobs.Merchant) ? jobSlots[Jobs.Merchant] + "\n" : "\n";
		jobSlotsLabel.text += jobSlots.ContainsKey(Jobs.Warrior) ? jobSlots[Jobs.Warrior] + "\n" : "\n";
		jobSlotsLabel.text += jobSlots.ContainsKey(Jobs.Unemployed) ? jobSlots[Jobs.Unemployed] + "\n" : "\n";

	}
}
