/*
 * Simulates one villager in a tick-based village economy. Each tick, TickProduce adds food, goods,
 * wealth or strength based on job, age stage and season. TickConsume then feeds the villager,
 * rolls sickness, updates age stages, housing, work, partnership and pregnancy, and may call
 * OnDeath. Every stat change goes through addStuff or removeStuff, which also add to the
 * community's running totals and log the change. getStuff draws a resource from the villager's own
 * stock, then from relatives, then from the community market, with the requesting stats guarding
 * against asking in circles. Log reads family.name, which Generate assigns, so Generate has to run
 * before ticking.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using Scavenger;
using Scavenger.ModelData;

namespace Scavenger.ModelData
{
	public class Villager : ObjectModel
	{
		public List<Location> ownedLocations = new List<Location>();
		public Location livesAt;
		public Location worksAt;
        public List<Villager> parents = new List<Villager>();
        public List<Villager> children = new List<Villager>();
        public string familyName;
        public Community community;
        /// <summary>
        /// These flags change only in TickConsume, when age crosses 16 and 60. Until then they keep
        /// these defaults.
        /// </summary>
        public bool isChild = false;
        public bool isElder = false;
        public Stats stats = new Stats();
        /// <summary>
        /// bornAt is a tick number. age counts years of four ticks and is recomputed from bornAt on
        /// each TickProduce.
        /// </summary>
        public int bornAt = 0;
        public int age = 0;
        public bool alive = true;
        public Villager partner = null;
        public Family family = null;
        public Gender gender = Gender.Male;
        public Jobs job = Jobs.Unemployed;
        /// <summary>
        /// fate is a per-villager modifier scaled into every production amount in TickProduce.
        /// Nothing here changes it.
        /// </summary>
        public int fate = 0;
        /// <summary>
        /// Counts down the ticks until a birth. While it is above zero it also blocks a new
        /// pregnancy and keeps a dead partner linked.
        /// </summary>
        public int seasonsPregnant = 0;

        /// <summary>
        /// Holds 1 for each resource this villager is currently fetching through getStuff, so a
        /// relative who asks back in the same chain gets 0 instead of recursing.
        /// </summary>
        public Stats requesting = new Stats();

        /// <summary>
        /// Sets the Markov name parameters inherited from ObjectModel; Generate chooses the name
        /// list later and passes both to base.Generate.
        /// </summary>
        public Villager()
		{
            markovNamesChunk = 3;
            markovNamesMin = 3;
            markovNamesMax = 7;
        }
        public override void TickProduce()
        {
            if (!alive)
                return;

            // tickNr - bornAt is an int, so dividing by 4 already truncates; with tickNr 70 and
            // bornAt 10, age is 15.
            age = Mathf.FloorToInt((HexSpace.instance.tickNr - bornAt) / 4);

            if (job == Jobs.Farmer)
            {
                // Children and elders get the same 3 + fate food in every season, and no strength.
                if (isChild || isElder)
                {
                    // Mathf.Max clamps negative results to 0, so a bad fate yields nothing rather
                    // than a removal; with fate -4 this gives 0, not -1.
                    addStuff(Stuffs.Food, Mathf.Max(0, 3 + (1 * fate)), "Farming as an Elder.");
                }
                else
                {
                    // Adult farmers get 3 + 2×fate food in summer, 2 + fate in spring and autumn,
                    // and in winter only fate food plus 1 + fate goods; with fate 1 that is 5, 3,
                    // and 1 food with 2 goods.
                    if (HexSpace.instance.season == Season.Summer)
                    {
                        addStuff(Stuffs.Food, Mathf.Max(0, 3 + (2 * fate)), "Summer harvest.");
                    }
                    else if (HexSpace.instance.season != Season.Winter)
                    {
                        addStuff(Stuffs.Food, Mathf.Max(0, 2 + (1 * fate)), "Autumn / Spring harvest.");
                    }
                    else if(HexSpace.instance.season == Season.Winter)
                    {
                        addStuff(Stuffs.Food, Mathf.Max(0, 0 + (1 * fate)), "Winter harvest.");
                        addStuff(Stuffs.Goods, Mathf.Max(0, 1 + (1 * fate)), "Winter farming production.");
                    }
                    // Strength is only raised to 1 from below; this job never pushes it past 1.
                    if (stats.strength < 1)
                        addStuff(Stuffs.Strength, 1, "Working on a farm.");
                }
            }
            else if (job == Jobs.Artisan)
            {
                // Artisan output grows with age stage: children make 1 + fate goods, elders 4 +
                // fate goods and 2 + fate wealth, adults 5 + 3×fate goods and 2 + fate wealth.
                if (isChild)
                {
                    addStuff(Stuffs.Goods, Mathf.Max(0, 1 + (1 * fate)), "Crafting as a child.");
                }
                else if (isElder)
                {
                    addStuff(Stuffs.Goods, Mathf.Max(0, 4 + (1 * fate)), "Crafting as an elder.");
                    addStuff(Stuffs.Wealth, Mathf.Max(0, 2 + (1 * fate)), "Earning from craft services as an elder.");
                }
                else
                {
                    addStuff(Stuffs.Goods, Mathf.Max(0, 5 + (3 * fate)), "Craft production.");
                    addStuff(Stuffs.Wealth, Mathf.Max(0, 2 + (1 * fate)), "Earning from craft services.");
                    if (stats.strength < 1)
                        addStuff(Stuffs.Strength, 1, "Working as an artisan.");
                }
            }
            else if (job == Jobs.Merchant)
            {
                // Elders and adults alike receive goods and wealth; children receive nothing.
                if (!isChild)
                {
                    addStuff(Stuffs.Goods, Mathf.Max(0, 2 + (1 * fate)), "Receiving trade goods.");
                    addStuff(Stuffs.Wealth, Mathf.Max(0, 3 + (2 * fate)), "Receiving trade good wealth.");
                }
            }
            else if (job == Jobs.Warrior)
            {
                // Young and old warriors drift toward 3 to 5 strength: below 3 they gain one,
                // above 5 they lose one, and from 3 to 5 they stay put.
                if (isChild || isElder)
                {
                    if (stats.strength < 3)
                        addStuff(Stuffs.Strength, 1, "Training as an elder warrior.");
                    else if (stats.strength > 5)
                        removeStuff(Stuffs.Strength, 1, "Losing strength as an elder warrior.");
                }
                else
                {
                    // Adult warriors train one point per tick up to 5, logged at importance 2.
                    if (stats.strength < 5)
                        addStuff(Stuffs.Strength, 1, "Training as a warrior.", 2);
                }
            }
        }

        /// <summary>
        /// Adds the amount to this villager's stat and to community.totalStuffPlus, so community
        /// must be set first; a zero amount is not logged.
        /// </summary>
        public void addStuff(Stuffs stuff, int amount, string reason = "?", int importance = 1)
        {
            stats[stuff] += amount;
            community.totalStuffPlus[stuff] += amount;
            if (amount != 0)
            {
                // The amount and stuff name are wrapped in a color tag closed by [-], and Log adds
                // its prefix afterward.
                this.Log(this, "[00FF00]+" + amount + " " + stuff + "[-] - " + reason, importance);
            }
        }

        /// <summary>
        /// Mirrors addStuff: the amount is subtracted from the stat but added as a positive number
        /// to community.totalStuffMin, so that total counts outflow.
        /// </summary>
        public void removeStuff(Stuffs stuff, int amount, string reason = "?", int importance = 1)
        {
            stats[stuff] -= amount;
            community.totalStuffMin[stuff] += amount;
            if (amount != 0)
            {
                this.Log(this, "[FF0000]-" + amount + " " + stuff + "[-] - " + reason, importance);
            }
        }

        /// <summary>
        /// Messages from this villager get a highlighted prefix with name, family name and age;
        /// messages from other models pass through unchanged to DoLogEmit.
        /// </summary>
        public override void Log(ObjectModel by, string message, int importance = 1)
        {
            if (by == this)
            {
                message = "[FFFF00]" + name + " " + family.name + "[-] (" + age + "): " + message;
            }
            this.DoLogEmit(by, message, importance);
        }

        public override void TickConsume()
        {
            if (!alive)
                return;

            // Asks for one food at distance 0, so a short villager can draw it from partner,
            // parents, children or the market; importance 0 means the market step spends nothing.
            int food = getStuff(Stuffs.Food, 1, 0, "Nourishment.", 0);
            // No food costs one health and one happiness; fed and below max health gains one of
            // each; fed at full health changes nothing.
            if (food < 1)
            {
                removeStuff(Stuffs.Health, 1, "Starvation.", 2);
                removeStuff(Stuffs.Happiness, 1, "Starvation.", 1);
            }
            else if (food > 0 && stats.health < stats.maxHealth)
            {
                addStuff(Stuffs.Health, 1, "Being well-fed, and not healty.", 2);
                addStuff(Stuffs.Happiness, 1, "Healed from being well fed.", 1);
            }

            // Chance of sickness per tick by age: 0.1 under 5, lowest from 16 to 39 at 0.03, then
            // rising to 0.8 at 90 and over.
            float sickness = 0;
            if (age < 5)
            {
                sickness = 0.1f;
            }
            else if (age < 16)
            {
                sickness = 0.05f;
            }
            else if (age < 40)
            {
                sickness = 0.03f;
            }
            else if (age < 50)
            {
                sickness = 0.1f;
            }
            else if (age < 60)
            {
                sickness = 0.2f;
            }
            else if (age < 70)
            {
                sickness = 0.3f;
            }
            else if (age < 80)
            {
                sickness = 0.5f;
            }
            else if (age < 90)
            {
                sickness = 0.7f;
            }
            else
            {
                sickness = 0.8f;
            }

            if (random.NextFloat() < sickness)
            {
                removeStuff(Stuffs.Health, 1, "Sickness.", 2);
                // Permanent damage needs a second roll after sickness hits, so its overall chance
                // is sickness²/8; at age 75 that is 0.5 × 0.0625 ≈ 0.031 per tick.
                if (random.NextFloat() < sickness / 8)
                {
                    removeStuff(Stuffs.MaxHealth, 1, "Sickness caused permanent damage.", 1);
                }
            }

            // The flag changes only on a crossing, so the coming-of-age bonus runs once; a
            // newborn's first tick sets isChild to true silently, because only becoming an adult
            // is logged.
            if (isChild != age <= 16)
            {
                isChild = age <= 16;

                if (!isChild)
                {
                    Log(this, "Became of age.", 2);

                    // Health is raised before maxHealth so a villager at full health stays at full
                    // once the cap grows; one below full only gets the higher cap.
                    if (stats.health == stats.maxHealth)
                    {
                        addStuff(Stuffs.Health, 1, "Stronger stamina as a grownup.", 1);
                    }

                    addStuff(Stuffs.MaxHealth, 1, "Stronger stamina as a grownup.", 1);
                }
            }

            if (isElder != age >= 60)
            {
                isElder = age >= 60;
                if (isElder)
                {
                    Log(this, "Became an Elder.", 2);
                }
            }

            // Death needs negative health after this tick's food and sickness, so health 0 still
            // lives; returning skips housing, work and family steps.
            if (stats.health < 0)
            {
                OnDeath();
                return;
            }

            // Below 5 happiness the villager uses one goods; children pass distance -1, which
            // limits getStuff to their own stock with no relatives or market.
            if (stats.happiness < 5)
            {
                int goods = getStuff(Stuffs.Goods, 1, isChild ? -1 : 0, "Essentials.", 0);
                if (goods > 0)
                {
                    addStuff(Stuffs.Happiness, 1, "Getting more stuff(tm).");
                }
                else if (stats.happiness > -1)
                {
                    // Happiness only drops while above -1, so lacking goods alone can't drive it
                    // under -1.
                    removeStuff(Stuffs.Happiness, 1, "Not getting enough stuff(tm).");
                }
            }

            if (livesAt != null)
            {
                // Negative spare room means overcrowding; adults who neither own the house nor are
                // partnered to its owner are evicted, while children and owners stay.
                if (livesAt.housingCapacity - livesAt.occupants.Count < 0)
                {
                    if (!isChild && livesAt.owner != this && livesAt.owner != partner)
                    {
                        livesAt.RemoveOccupant(this);
                        removeStuff(Stuffs.Happiness, 1, "Got kicked out of house.");
                    }
                }
            }

            // A homeless villager searches in order: partner's home, a parent's home, an empty
            // location fitted for this job, then any location with room; each step runs only while
            // livesAt is still null.
            if (livesAt == null)
            {
                if (partner != null && partner.livesAt != null)
                {
                    // The partner's home is joined without checking capacity, so it can end up
                    // overcrowded.
                    partner.livesAt.AddOccupant(this);
                }
                if (livesAt == null)
                {
                    foreach (Villager parent in parents)
                    {
                        // A child joins the first parent who has a home, even a full one; an adult
                        // joins a parent only where there is spare room.
                        if (parent.livesAt != null && isChild)
                        {
                            parent.livesAt.AddOccupant(this);
                            break;
                        }
                        if (parent.livesAt != null && parent.livesAt.housingCapacity - parent.livesAt.occupants.Count > 0)
                        {
                            parent.livesAt.AddOccupant(this);
                            break;
                        }
                    }
                }

                if (livesAt == null)
                {
                    // Shuffling spreads villagers over locations instead of always filling the
                    // first ones in list order.
                    foreach (Location location in random.Shuffle(community.locations))
                    {
                        if (location.housingCapacity > 0 && location.occupants.Count == 0 && location.forJob == job)
                        {
                            location.AddOccupant(this);
                            break;
                        }
                    }
                }

                if (livesAt == null)
                {
                    foreach (Location location in random.Shuffle(community.locations))
                    {
                        if (location.housingCapacity - location.occupants.Count > 0)
                        {
                            location.AddOccupant(this);
                            break;
                        }
                    }
                }
            }

            if (livesAt == null)
            {
                removeStuff(Stuffs.Happiness, 1, "Is homeless.", 2);
            }
            else if (livesAt.housingCapacity < livesAt.occupants.Count)
            {
                // Villagers who stayed in an overcrowded home keep losing happiness each tick.
                removeStuff(Stuffs.Happiness, 1, "Being in an overcrowded house.");
            }

            if (!isChild)
            {
                // Adults without a workplace look first at their home if it serves their job and
                // has worker room, then at the first location in list order for their job; the
                // unemployed take any shuffled location with room and adopt its forJob.
                if (worksAt == null && job != Jobs.Unemployed && livesAt != null && livesAt.forJob == job && livesAt.workers.Count < livesAt.jobCapacity)
                {
                    livesAt.AddWorker(this);
                    addStuff(Stuffs.Happiness, 1, "Got a new job at home.", 2);
                }

                if (worksAt == null && job != Jobs.Unemployed)
                {
                    foreach (Location location in community.locations)
                    {
                        if (location.jobCapacity - location.workers.Count > 0 && location.forJob == job)
                        {
                            location.AddWorker(this);
                            addStuff(Stuffs.Happiness, 1, "Got a new work location.", 2);
                            break;
                        }
                    }
                }

                if (worksAt == null && job == Jobs.Unemployed)
                {
                    foreach (Location location in random.Shuffle(community.locations))
                    {
                        if (location.jobCapacity - location.workers.Count > 0)
                        {
                            job = location.forJob;
                            Log(this, "Got a job: " + job, 1);
                            addStuff(Stuffs.Happiness, 2, "Got a new job from being unemployed.", 2);
                            location.AddWorker(this);
                            break;
                        }
                    }
                }

                // If nothing was found, job resets to Unemployed; this repeats each tick while no
                // workplace exists, costing one happiness each time.
                if (worksAt == null)
                {
                    job = Jobs.Unemployed;
                    Log(this, "Became unemployed.", 1);
                    removeStuff(Stuffs.Happiness, 1, "Became unemployed.", 2);
                }
            }

            // A dead partner is let go once no child of theirs is still on the way.
            if (partner != null && !partner.alive && seasonsPregnant == 0)
                partner = null;

            // Elders and children don't look for a partner; FindMate also returns early for
            // children.
            if (!isChild && !isElder && partner == null)
            {
                FindMate();
            }

            // A pregnancy needs a partner, neither of the pair already expecting, fewer than 4
            // children, age under 40, and more than 10 food or more than 10 wealth.
            if (partner != null && seasonsPregnant == 0 && partner.seasonsPregnant == 0 && children.Count < 4 && age < 40)
            {
                if (stats.food > 10 || stats.wealth > 10)
                {
                    // The counter is set to 3 and then decremented in this same tick, so the birth
                    // comes two ticks later: 2 now, 1 next tick, 0 and birth the tick after.
                    seasonsPregnant = 3;
                    addStuff(Stuffs.Happiness, 2, "Pregnant!");
                    partner.addStuff(Stuffs.Happiness, 2, "Partner pregnant!");
                }
            }

            if (seasonsPregnant > 0)
            {
                seasonsPregnant--;

                // The child is linked to both parents before Generate, so Generate can take the
                // family from a random parent; bornAt set to the current tick gives age 0.
                if (seasonsPregnant == 0)
                {
                    Villager child = new Villager();
                    child.bornAt = HexSpace.instance.tickNr;
                    child.parents.Add(this);
                    child.parents.Add(partner);
                    children.Add(child);
                    partner.children.Add(child);
                    // random.Branch gives the child its own generator derived from this villager's
                    // random.
                    child.Generate(random.Branch());

                    addStuff(Stuffs.Happiness, 2, "Kid is born!");
                    partner.addStuff(Stuffs.Happiness, 2, "Kid is born!");

                    community.AddVillager(child, "New kid!");
                }
            }
        }
        /// <summary>
        /// Marks the villager dead, logs it, leaves work and home, and costs each living parent and
        /// child one happiness. It then hands on locations and stock and finally zeroes the
        /// villager's own stock.
        /// </summary>
        public virtual void OnDeath()
        {
            alive = false;
            Log(this, "Death.", 3);
            // The villager count is kept in the community's stats, so the death is recorded there.
            community.removeStuff(Stuffs.Villagers, 1, "Death.", 3);
            if (worksAt != null) worksAt.RemoveWorker(this);
            if (livesAt != null) livesAt.RemoveOccupant(this);

            int aliveParents = 0;
            foreach(Villager parent in parents)
            {
                if (parent.alive)
                {
                    parent.removeStuff(Stuffs.Happiness, 1);
                    aliveParents++;
                }
            }
            int aliveChildren = 0;
            foreach(Villager child in children)
            {
                if (child.alive)
                {
                    child.removeStuff(Stuffs.Happiness, 1);
                    aliveChildren++;
                }
            }

            // Inheritance goes to exactly one tier: a living partner takes everything; otherwise
            // living children share it; otherwise the first living parent takes it all; otherwise
            // the community takes the stock and the locations are abandoned.
            if (partner != null && partner.alive)
            {
                // ToArray takes a snapshot of ownedLocations, so setOwner can change that list
                // without breaking the loop.
                foreach (Location lost in ownedLocations.ToArray())
                {
                    lost.setOwner(partner);
                }

                partner.addStuff(Stuffs.Food, stats.food, "Inherited from partner.");
                partner.addStuff(Stuffs.Goods, stats.goods, "Inherited from partner.");
                partner.addStuff(Stuffs.Wealth, stats.wealth, "Inherited from partner.");
            }
            else if (aliveChildren > 0)
            {
                // Shares are whole numbers; the first living child in list order also gets the
                // remainder and all locations, so 10 food among 3 children gives 3 each and 4 to
                // the first.
                int foodPerChild = Mathf.FloorToInt(stats.food / aliveChildren);
                int goodsPerChild = Mathf.FloorToInt(stats.goods / aliveChildren);
                int wealthPerChild = Mathf.FloorToInt(stats.wealth / aliveChildren);

                bool first = true;

                foreach (Villager child in children)
                {
                    if (!child.alive)
                        continue;

                    if(first)
                    {
                        foreach (Location lost in ownedLocations.ToArray())
                        {
                            lost.setOwner(child);
                        }

                        child.addStuff(Stuffs.Food, stats.food - foodPerChild * aliveChildren, "Inheritance undividables as first child.");
                        child.addStuff(Stuffs.Goods, stats.goods - goodsPerChild * aliveChildren, "Inheritance undividables as first child.");
                        child.addStuff(Stuffs.Wealth, stats.wealth - wealthPerChild * aliveChildren, "Inheritance undividables as first child.");
                        first = false;
                    }

                    child.addStuff(Stuffs.Food, foodPerChild, "Inherited from parent.");
                    child.addStuff(Stuffs.Goods, goodsPerChild, "Inherited from parent.");
                    child.addStuff(Stuffs.Wealth, wealthPerChild, "Inherited from parent.");
                }
            }
            else if (aliveParents > 0)
            {
                // Only the first living parent inherits; the break ends the loop after it.
                bool first = true;
                foreach (Villager parent in parents)
                {
                    if (!parent.alive)
                        continue;

                    if(first)
                    {
                        foreach (Location lost in ownedLocations.ToArray())
                        {
                            lost.setOwner(parent);
                        }

                        parent.addStuff(Stuffs.Food, stats.food, "Inherited from child.");
                        parent.addStuff(Stuffs.Goods, stats.goods, "Inherited from child.");
                        parent.addStuff(Stuffs.Wealth, stats.wealth, "Inherited from child.");

                        break;
                    }
                }
            }
            else
            {
                community.addStuff(Stuffs.Food, stats.food, "Unclaimed inheritance.");
                community.addStuff(Stuffs.Goods, stats.goods, "Unclaimed inheritance.");
                community.addStuff(Stuffs.Wealth, stats.wealth, "Unclaimed inheritance.");

                foreach (Location lost in ownedLocations.ToArray())
                {
                    lost.abandon();
                }
            }

            // These removals zero the stock that heirs were already credited with, so each
            // transfer is an add on the heir and a remove here; they also count into
            // community.totalStuffMin.
            removeStuff(Stuffs.Food, stats.food, "Death.");
            removeStuff(Stuffs.Goods, stats.goods, "Death.");
            removeStuff(Stuffs.Wealth, stats.wealth, "Death.");
        }

        /// <summary>
        /// Returns how much of require was obtained. It uses own stock first, then, at distance 0
        /// only, asks the partner, parents and children, and finally buys from the community
        /// market. A repeat request for the same stuff within the chain returns 0.
        /// </summary>
        public int getStuff(Stuffs stuff, int require, int distance, string reason = "?", int importance = 0)
        {
            int ogRequire = require;
            if (requesting[stuff] > 0)
                return 0;
            requesting[stuff] = 1;

            if (require > 0)
            {
                // A villager holding 1 food or less keeps it, so even its own nourishment is first
                // sought from relatives.
                if (false == (stuff == Stuffs.Food && stats.food <= 1))
                {
                    int available = 0;
                    // Only Food, Goods and Wealth come from own stats; any other stuff goes
                    // straight to relatives.
                    switch (stuff)
                    {
                        case Stuffs.Food:
                        case Stuffs.Goods:
                        case Stuffs.Wealth:
                            {
                                available = Mathf.Min(stats[stuff], require);
                                // Transfers at a distance above 0 are logged as given, with the
                                // distance in the message.
                                removeStuff(stuff, available, distance <= 0 ? reason : "Given " + distance + ", because: " + reason, importance);
                                require -= available;
                                break;
                            }
                    }
                }
            }

            // Only distance 0 reaches out to others; requests at distance 1 or more, or at -1, use
            // only own stock.
            if (distance == 0)
            {
                if (partner != null && require != 0)
                {
                    // The partner is asked at distance 0, so it can in turn ask its own relatives
                    // and the market; this villager's guard stops the partner from asking back.
                    require -= partner.getStuff(stuff, require, distance, "Asked by partner, " + reason, importance);
                }
                foreach (Villager parent in parents)
                {
                    if (require == 0)
                        break;
                    // A child asks parents at distance 0, so they may reach further; an adult asks
                    // them at distance 1, so they give only from their own stock.
                    if (isChild)
                    {
                        require -= parent.getStuff(stuff, require, distance, "Asked by child, " + reason, importance);
                    }
                    else
                    {
                        require -= parent.getStuff(stuff, require, distance + 1, "Asked by grown child, " + reason, importance);
                    }
                }
                foreach (Villager child in children)
                {
                    if (require == 0)
                        break;
                    require -= child.getStuff(stuff, require, distance + 1, "Asked by parent, " + reason, importance);
                }

                if (require != 0)
                {
                    // First fetches up to min(require, importance) wealth, from own stock or
                    // relatives, then caps the purchase by require, that wealth and importance;
                    // with require 3, importance 2 and 2 wealth obtained, askWealth is 2.
                    // Importance 0 buys nothing, and for Wealth itself the nested call hits the
                    // guard and returns 0.
                    int askWealth = Mathf.Min(new int[] {
                        require,
                        getStuff(Stuffs.Wealth, Mathf.Min(require, importance), 0, "Get money for: " + reason),
                        importance
                    });
                    // The community is asked at distance + 5, and wealth not spent is refunded
                    // below; askWealth 2 with gotStuff 1 refunds 1.
                    int gotStuff = community.getStuff(stuff, askWealth, distance + 5, reason);
                    require -= gotStuff;
                    if (askWealth > gotStuff)
                    {
                        addStuff(Stuffs.Wealth, askWealth - gotStuff, "Left over money from market purchase.", importance);
                    }
                }
            }

            // The guard is cleared on every path except the early return, which never set it.
            requesting[stuff] = 0;

            return ogRequire - require;
        }
        /// <summary>
        /// Sets gender, default health, age, family and the name list, then calls base.Generate
        /// last, after the name fields are set.
        /// </summary>
        public override void Generate(Random random)
        {
            gender = random.Pick(Enum.GetValues(typeof(Gender)).Cast<Gender>().ToArray());

            // A maxHealth of 0 counts as unset and becomes 2 with full health; stats already set
            // are left alone.
            if (stats.maxHealth == 0)
            {
                stats.maxHealth = 2;
                stats.health = stats.maxHealth;
            }

            age = Mathf.FloorToInt((HexSpace.instance.tickNr - bornAt) / 4);

            // An existing family is kept; otherwise a random parent's family is used, or a new
            // Family if there are no parents or that family is null.
            if (family == null)
            {
                if (parents.Count > 0)
                {
                    family = random.Pick(parents).family;
                }
                if (family == null)
                {
                    family = new Family();
                    family.Generate(random.Branch());
                }
            }
            // Membership is recorded on the family whichever way it was chosen.
            family.members.Add(this);

            // Trans villagers get either name list at random; Female and Male get a fixed list
            // each.
            if (gender == Gender.Trans)
            {
                if (random.Next(0, 2) == 0)
                {
                    markovNamesResource = "NameLists/female-given-names";
                }
                else
                {
                    markovNamesResource = "NameLists/male-given-names";
                }
            }
            if (gender == Gender.Female)
            {
                markovNamesResource = "NameLists/female-given-names";
            }
            else if (gender == Gender.Male)
            {
                markovNamesResource = "NameLists/male-given-names";
            }

            base.Generate(random);
        }

        /// <summary>
        /// This returns true if already partnered or a child. It makes up to 5 random picks and
        /// needs an adult who is unpartnered, alive, from another family, with an age gap under
        /// 20. It then tries this villager's home, and the partner's home if that fails.
        /// </summary>
        public bool FindMate()
        {
            // Picks can land on this villager or on an unsuitable mate, so a community with few
            // candidates may miss all 5 tries; the next adult tick tries again.
            if (partner != null || isChild)
                return true;
            for (int i = 0; i < 5; i++)
            {
                var mate = random.Pick(community.villagers);
                if (mate != this && mate.age > 16 && mate.partner == null && Mathf.Abs(mate.age - this.age) < 20 && mate.alive && mate.family != this.family)
                {
                    // Both sides are linked at once, so the mate stops searching as well.
                    mate.partner = this;
                    this.partner = mate;
                    addStuff(Stuffs.Happiness, 2, "Found a partner!");
                    mate.addStuff(Stuffs.Happiness, 2, "Found a partner!");
                    // The pair first try this villager's home and then the mate's; if both fail
                    // they stay in separate homes while partnered.
                    bool foundHouse = MoveIn();
                    if (!foundHouse)
                    {
                        partner.MoveIn();
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Moves the partner and the partner's children still flagged as children into this
        /// villager's home. Returns false when there is no partner or home, when the two already
        /// share one, or when there is too little room; a partner with two such children needs 3
        /// places.
        /// </summary>
        public bool MoveIn()
        {
            if (partner != null && livesAt != null && livesAt != partner.livesAt)
            {
                int spaceNeeded = 1 + partner.children.Where(x => x.isChild).Count();
                if (livesAt.GetHousingLeft() >= spaceNeeded)
                {
                    livesAt.AddOccupant(partner);
                    foreach (Villager child in partner.children.Where(x => x.isChild)) livesAt.AddOccupant(child);
                    return true;
                }
            }
            return false;
        }
	}
}
