/*
 * Tests for the village simulation rules: what each job produces by season, age and fate, hunger,
 * death and inheritance, coming of age, housing and jobs, mating and birth, drawing stock from the
 * community and the location and stats bookkeeping. The constructor sets the tick to 400 and
 * generates the community from seed 7; every villager and family draws from a branch of that
 * random, so each run repeats. V creates a villager whose age follows from bornAt at four ticks
 * per year, and Loc places a location on a hex and registers it. The tests call TickProduce,
 * TickConsume, OnDeath and the community methods directly instead of playing frames.
 */
using System.Linq;
using UnityEngine;
using Scavenger.ModelData;
using Xunit;
using static Scavenger.ModelData.Jobs;

public class VillageRulesTests {
    readonly Community c = new Community();
    readonly Family kin;

    public VillageRulesTests() {
        Host.Reset();
        new GameObject("HexSpace").AddComponent<HexSpace>();
        HexSpace.instance.tickNr = 400;
        c.Generate(new Scavenger.Random(7));
        kin = NewFamily();
    }

    /// <summary>
    /// New families are drawn from the community's random, so a villager given one can find a mate
    /// from another family.
    /// </summary>
    Family NewFamily() {
        var f = new Family();
        f.Generate(c.random.Branch());
        return f;
    }

    // All of one family unless told otherwise, so FindMate finds no one.
    Villager V(int age, Jobs job = Unemployed, int food = 0, Family family = null) {
        // bornAt is four ticks per year before now; at tick 400 an age of 30 gives bornAt 280.
        var v = new Villager { bornAt = HexSpace.instance.tickNr - 4 * age, job = job, family = family ?? kin };
        v.Generate(c.random.Branch());
        c.AddVillager(v);
        // The indexer assigns the value, unlike the property setters, which add to it.
        v.stats[Stuffs.Food] = food;
        // The flags are set directly to match the age; TickConsume updates them later as the
        // villager ages.
        v.isChild = age <= 16;
        v.isElder = age >= 60;
        return v;
    }

    Location Loc(Location l, float x = 0) {
        l.hexPos = new Vector2(x, 0);
        c.AddLocation(l);
        return l;
    }

    static (int, int, int) Stock(Villager v) {
        // Reads the three inheritable stocks as one tuple for comparison.
        return (v.stats.food, v.stats.goods, v.stats.wealth);
    }

    /// <summary>
    /// Property setters add, as the Stats test shows (10 + 3 = 13), so Give adds to the villager's
    /// current stock.
    /// </summary>
    static void Give(Villager v, int food, int goods, int wealth) {
        v.stats.food = food;
        v.stats.goods = goods;
        v.stats.wealth = wealth;
    }

    [Fact]
    public void ProductionFollowsJobAgeSeasonAndFate() {
        // Each row holds the job, season, age, fate and starting strength, then the expected food,
        // goods, wealth and final strength. Warrior strength moves toward an age-dependent level:
        // an adult at 4 rises to 5 and stays at 5, a child at 2 rises to 3, an elder at 7 drops to
        // 6.
        var cases = new (Jobs job, Season season, int age, int fate, int strength0, int food, int goods, int wealth, int strength)[] {
            (Farmer, Season.Summer, 30, 1, 0, 5, 0, 0, 1),
            (Farmer, Season.Spring, 30, 1, 1, 3, 0, 0, 1),
            (Farmer, Season.Autumn, 30, 0, 0, 2, 0, 0, 1),
            (Farmer, Season.Winter, 30, 1, 0, 1, 2, 0, 1),
            (Farmer, Season.Winter, 30, -2, 0, 0, 0, 0, 1),
            (Farmer, Season.Winter, 10, 0, 0, 3, 0, 0, 0),
            (Farmer, Season.Summer, 70, -4, 0, 0, 0, 0, 0),
            (Artisan, Season.Spring, 10, 0, 0, 0, 1, 0, 0),
            (Artisan, Season.Spring, 70, 0, 0, 0, 4, 2, 0),
            (Artisan, Season.Spring, 30, 1, 0, 0, 8, 3, 1),
            (Merchant, Season.Spring, 10, 2, 0, 0, 0, 0, 0),
            (Merchant, Season.Spring, 70, 1, 0, 0, 3, 5, 0),
            (Warrior, Season.Spring, 30, 0, 4, 0, 0, 0, 5),
            (Warrior, Season.Spring, 30, 0, 5, 0, 0, 0, 5),
            (Warrior, Season.Spring, 10, 0, 2, 0, 0, 0, 3),
            (Warrior, Season.Spring, 70, 0, 4, 0, 0, 0, 4),
            (Warrior, Season.Spring, 70, 0, 7, 0, 0, 0, 6),
            (Unemployed, Season.Summer, 30, 0, 0, 0, 0, 0, 0),
        };
        foreach (var k in cases) {
            HexSpace.instance.season = k.season;
            var v = V(k.age, k.job);
            v.fate = k.fate;
            v.stats[Stuffs.Strength] = k.strength0;
            // Resetting the community totals makes the last check count only this villager's
            // output.
            c.totalStuffPlus.Reset();
            // Three extra ticks stay within the same year, so the age is unchanged.
            v.bornAt -= 3;
            v.TickProduce();
            Assert.Equal(k.age, v.age);
            Assert.Equal((k.food, k.goods, k.wealth, k.strength), (v.stats.food, v.stats.goods, v.stats.wealth, v.stats.strength));
            // The community total records the food and goods each villager produces.
            Assert.Equal((k.food, k.goods), (c.totalStuffPlus.food, c.totalStuffPlus.goods));
        }
    }

    [Fact]
    public void HungerIsFedByPartnerElseStarvesAndOnlyNegativeHealthKills() {
        var fed = V(30, food: 1);
        var partner = V(30, food: 5);
        fed.partner = partner;
        partner.partner = fed;
        // The partner's food pays for the meal: the fed villager keeps 1 and the partner drops
        // from 5 to 4, with no starvation logged.
        fed.TickConsume();
        Assert.Equal((1, 4), (fed.stats.food, partner.stats.food));
        Assert.DoesNotContain(fed.logs, l => l.Contains("Starvation."));

        var weak = V(30, food: 1);
        // These setters add, so health drops by one and wealth rises by two.
        weak.stats.health = -1;
        weak.stats.wealth = 2;
        weak.TickConsume();
        Assert.Contains(weak.logs, l => l.Contains("Starvation."));
        Assert.Equal((0, 1, 2), (weak.stats.health, weak.stats.food, weak.stats.wealth));
        // Starving raises health to 0 and leaves food and wealth as they were; only a negative
        // health is expected to kill.
        Assert.True(weak.alive);

        var home = Loc(new FarmHouse());
        home.AddOccupant(weak);
        home.AddWorker(weak);
        // Read before death, so the count can be checked to drop by one.
        int villagers = c.market[Stuffs.Villagers];
        weak.TickConsume();
        Assert.False(weak.alive);
        Assert.True(weak.stats.health < 0);
        Assert.Equal(villagers - 1, c.market[Stuffs.Villagers]);
        Assert.Empty(home.occupants);
        Assert.Empty(home.workers);
        // A death removes the villager from the home's occupants and workers and clears its home.
        Assert.Null(weak.livesAt);
        weak.TickConsume();
        // A dead villager logs its death once, even though it is ticked again.
        Assert.Equal(1, weak.logs.Count(l => l.EndsWith("): Death.")));
    }

    [Fact]
    public void DeathLeavesStockAndBuildingsToPartnerElseChildrenElseFirstLivingParentElseCommunity() {
        var dead = V(50);
        Give(dead, 10, 4, 3);
        var partner = V(50);
        dead.partner = partner;
        partner.partner = dead;
        var house = Loc(new FarmHouse(), 0);
        house.AddOccupant(dead);
        dead.OnDeath();
        Assert.Equal((10, 4, 3), Stock(partner));
        Assert.Equal((0, 0, 0), Stock(dead));
        // The partner takes all stock and becomes the house owner; the dead are removed from the
        // house.
        Assert.Same(partner, house.owner);
        Assert.Contains(house, partner.ownedLocations);
        Assert.Empty(house.occupants);
        // totalStuffMin records the stock that left the dead villager.
        Assert.Equal((10, 4, 3), (c.totalStuffMin.food, c.totalStuffMin.goods, c.totalStuffMin.wealth));
        partner.TickConsume();
        // The partner's next tick clears the link to the dead partner.
        Assert.Null(partner.partner);

        dead = V(60);
        Give(dead, 10, 4, 3);
        var field = Loc(new FarmField(), 1);
        field.setOwner(dead);
        var kids = new[] { V(30), V(30), V(30), V(30) };
        kids[0].alive = false;
        dead.children.AddRange(kids);
        dead.OnDeath();
        Assert.Equal((0, 0, 0), Stock(kids[0]));
        // The first living child gets the remainders when stock is split among the three living
        // children: food 10 gives 4,3,3, goods 4 gives 2,1,1 and wealth 3 gives 1 each; the field
        // goes to that same child.
        Assert.Equal((4, 2, 1), Stock(kids[1]));
        Assert.Equal((3, 1, 1), Stock(kids[2]));
        Assert.Equal((3, 1, 1), Stock(kids[3]));
        Assert.Same(kids[1], field.owner);
        // Living children who inherit lose a point of happiness; the dead child is untouched.
        Assert.Equal((0, -1), (kids[0].stats.happiness, kids[3].stats.happiness));

        dead = V(20);
        Give(dead, 10, 4, 3);
        var inn = Loc(new Inn(), 2);
        inn.setOwner(dead);
        var parents = new[] { V(50), V(50), V(50) };
        parents[0].alive = false;
        dead.parents.AddRange(parents);
        dead.OnDeath();
        Assert.Equal((10, 4, 3), Stock(parents[1]));
        // With no partner or children the first living parent takes everything; the other living
        // parent gets nothing but loses happiness.
        Assert.Equal((0, 0, 0), Stock(parents[2]));
        Assert.Equal(-1, parents[2].stats.happiness);
        Assert.Same(parents[1], inn.owner);

        dead = V(20);
        Give(dead, 10, 4, 3);
        var shop = Loc(new Workshop(), 3);
        shop.setOwner(dead);
        dead.OnDeath();
        // With no heirs the stock goes to the market and the building becomes ownerless and is
        // listed as abandoned.
        Assert.Equal((10, 4, 3), (c.market.food, c.market.goods, c.market.wealth));
        Assert.Null(shop.owner);
        Assert.Equal(new Location[] { shop }, c.abandonedLocations);
        Assert.Empty(dead.ownedLocations);
    }

    [Fact]
    public void ComingOfAgeAt17RaisesMaxHealthOnceAndAt60MakesAnElder() {
        var youth = V(16, food: 9);
        youth.TickConsume();
        Assert.True(youth.isChild);
        // Four ticks add a year, taking the youth from 16 to 17.
        youth.bornAt -= 4;
        youth.TickProduce();
        // Reset so this tick's health and maxHealth losses can be read back and allowed for.
        c.totalStuffMin.Reset();
        youth.TickConsume();
        int sick = c.totalStuffMin.health, damage = c.totalStuffMin.maxHealth;
        Assert.False(youth.isChild);
        Assert.Equal(3 - damage, youth.stats.maxHealth);
        // Health is 3 minus the recorded sickness when the losses match, else 1, so the check
        // holds whether or not the tick's random events struck.
        Assert.Equal(sick == damage ? 3 - sick : 1, youth.stats.health);
        youth.TickConsume();
        Assert.Equal(1, youth.logs.Count(l => l.Contains("Became of age.")));
        // totalStuffMin is not reset again, so it now holds both ticks' losses; the bonus is not
        // applied twice.
        Assert.Equal(3 - c.totalStuffMin.maxHealth, youth.stats.maxHealth);

        var old = V(59, food: 9);
        old.TickConsume();
        Assert.False(old.isElder);
        old.bornAt -= 4;
        old.TickProduce();
        old.TickConsume();
        Assert.True(old.isElder);
        Assert.Contains(old.logs, l => l.Contains("Became an Elder."));
    }

    [Fact]
    public void HousingAndJobsFillOwnJobsHomeThenVacanciesAndEvictExtraAdults() {
        var inn = Loc(new Inn());
        var house = Loc(new FarmHouse());
        var field = Loc(new FarmField());
        var farmers = new[] { V(30, Farmer, 5), V(30, Farmer, 5), V(30, Farmer, 5) };
        // All three farmers start in the same family with food 5 and tick one by one.
        foreach (var f in farmers) f.TickConsume();
        Assert.Same(house, farmers[0].livesAt);
        Assert.Same(farmers[0], house.owner);
        // The first farmer takes the ownerless house, lives there and works at home; the second
        // fills the house's other farmer slot, the third goes to the field.
        Assert.Equal(new[] { house, house, field }, farmers.Select(f => f.worksAt));
        Assert.Contains(farmers[0].logs, l => l.Contains("Got a new job at home."));
        Assert.All(farmers, f => Assert.Contains(f, f.livesAt.occupants));

        var idle = V(30, food: 5);
        idle.TickConsume();
        // An unemployed villager takes a vacancy and adopts that workplace's job.
        Assert.Equal(idle.worksAt.forJob, idle.job);
        Assert.Contains(idle, idle.worksAt.workers);
        var warrior = V(30, Warrior, 5);
        warrior.TickConsume();
        // There is no warrior workplace here, so the warrior is made unemployed.
        Assert.Equal(Unemployed, warrior.job);
        Assert.Null(warrior.worksAt);

        // Fills the house to its current occupancy.
        house.housingCapacity = house.occupants.Count;
        var child = V(8, food: 5);
        var grown = V(20, food: 5);
        child.parents.AddRange(new[] { V(40), farmers[0] });
        grown.parents.Add(farmers[0]);
        child.TickConsume();
        grown.TickConsume();
        Assert.Same(house, child.livesAt);
        Assert.Null(child.worksAt);
        // A child of the owner still moves into the full house, while a grown child does not and
        // is housed elsewhere.
        Assert.NotSame(house, grown.livesAt);

        var hut = Loc(new Workshop(), 1);
        hut.housingCapacity = 1;
        var owner = V(45, food: 5);
        var spouse = V(30, food: 5);
        var guest = V(30, food: 5);
        var kid = V(8, food: 5);
        owner.partner = spouse;
        spouse.partner = owner;
        foreach (var v in new[] { owner, spouse, guest, kid }) hut.AddOccupant(v);
        // The guest ticks first, but with capacity 1 the guest is the one evicted, while owner,
        // spouse and child stay.
        foreach (var v in new[] { guest, kid, owner, spouse }) v.TickConsume();
        Assert.Equal(new[] { owner, spouse, kid }, hut.occupants);
        Assert.Contains(guest.logs, l => l.Contains("Got kicked out of house."));
        // The evicted guest finds another home.
        Assert.NotNull(guest.livesAt);
        Assert.Contains(kid.logs, l => l.Contains("Being in an overcrowded house."));

        var mate = V(30, food: 5);
        mate.partner = guest;
        guest.partner = mate;
        mate.TickConsume();
        // A new partner moves into the guest's home.
        Assert.Contains(mate, guest.livesAt.occupants);
    }

    [Fact]
    public void MateMovesInWithChildrenAndPregnancyGivesBirthTwoTicksLater() {
        var home = Loc(new FarmHouse());
        // a and b come from different families, so FindMate may pair them.
        var a = V(30, Farmer, 20, NewFamily());
        home.AddOccupant(a);
        home.AddWorker(a);
        var b = V(30, food: 5, family: NewFamily());
        var kid = V(3, family: b.family);
        b.children.Add(kid);
        kid.parents.Add(b);
        // Pairing happens inside a's tick, which brings b and b's child into a's home and starts a
        // pregnancy of two ticks.
        a.TickConsume();
        Assert.Same(b, a.partner);
        Assert.Same(a, b.partner);
        Assert.Equal(new[] { a, b, kid }, home.occupants);
        Assert.Equal(2, a.seasonsPregnant);
        HexSpace.instance.tickNr++;
        // The tick number is advanced by hand before each consume; the baby appears only on the
        // second.
        a.TickConsume();
        Assert.Equal(3, c.villagers.Count);
        HexSpace.instance.tickNr++;
        a.TickConsume();
        Assert.Equal(4, c.villagers.Count);
        var baby = c.villagers[3];
        Assert.Equal(new[] { a, b }, baby.parents);
        Assert.Equal(new[] { baby }, a.children);
        Assert.Equal(new[] { kid, baby }, b.children);
        Assert.Equal(HexSpace.instance.tickNr, baby.bornAt);
        Assert.Contains(baby.family, new[] { a.family, b.family });
        Assert.Contains(baby, baby.family.members);
        Assert.Equal(0, a.seasonsPregnant);
        // The market's villager count includes the newborn.
        Assert.Equal(4, c.market[Stuffs.Villagers]);

        var girl = V(10, family: NewFamily());
        var lone = V(25, family: NewFamily());
        // Repeated attempts never pair an adult with a child.
        for (int i = 0; i < 5; i++) lone.FindMate();
        Assert.Null(girl.partner);
    }

    [Fact]
    public void CommunityGetStuffTakesMarketThenMerchantsThenOthersOwnStock() {
        var merchant = V(30, Merchant, 10);
        var farmer = V(30, Farmer, 5);
        // Puts 3 food on the market.
        c.addStuff(Stuffs.Food, 3);
        // The market is drawn first, leaving it at 1 and the merchant untouched.
        Assert.Equal(2, c.getStuff(Stuffs.Food, 2, 0));
        Assert.Equal((1, 10), (c.market.food, merchant.stats.food));
        Assert.Equal(5, c.getStuff(Stuffs.Food, 5, 0));
        // The last unit of market food plus 4 from the merchant fill the order of 5; the farmer is
        // untouched.
        Assert.Equal((0, 6, 5), (c.market.food, merchant.stats.food, farmer.stats.food));
        merchant.stats[Stuffs.Food] = 1;
        Assert.Equal(3, c.getStuff(Stuffs.Food, 3, 0));
        // At 1 food the merchant gives nothing; all 3 come from the farmer, 5 down to 2.
        Assert.Equal((1, 2), (merchant.stats.food, farmer.stats.food));
        // Asking for 9 yields only the farmer's remaining 2.
        Assert.Equal(2, c.getStuff(Stuffs.Food, 9, 0));
        Assert.Equal(0, farmer.stats.food);
        // Both setters add 4; strength is never handed out, so the call returns 0 and changes
        // neither.
        farmer.stats.strength = 4;
        c.market.strength = 4;
        Assert.Equal(0, c.getStuff(Stuffs.Strength, 2, 0));
        Assert.Equal((4, 4), (c.market.strength, farmer.stats.strength));
        // The totals record every unit taken, by source: market 3, merchant 4, farmer 3 and 2,
        // making 12.
        Assert.Equal(3 + 4 + 3 + 2, c.totalStuffMin.food);
    }

    [Fact]
    public void AddLocationTakesAFreeSegmentOfItsOwnHex() {
        Location announced = null;
        c.LocationAdd += l => announced = l;
        // Three locations on each of two hexes, added in mixed order.
        var built = new[] { Loc(new FarmHouse(), 0), Loc(new Inn(), 1), Loc(new FarmField(), 0),
            Loc(new Workshop(), 1), Loc(new FarmField(), 0), Loc(new FarmHouse(), 1) };
        // Each hex gives its locations the segments 0, 1 and 2 with no repeats.
        Assert.Equal(new[] { 0, 1, 2 }, built.Where(l => l.hexPos.x == 0).Select(l => l.hexSegment).OrderBy(s => s));
        Assert.Equal(new[] { 0, 1, 2 }, built.Where(l => l.hexPos.x == 1).Select(l => l.hexSegment).OrderBy(s => s));
        Assert.Equal(built, c.locations);
        // LocationAdd fires for each added location, so the last one added is the last announced.
        Assert.Same(built[5], announced);
        Assert.All(built, l => {
            Assert.Same(c, l.community);
            Assert.InRange(l.rotation, -5f, 5f);
        });
    }

    [Fact]
    public void LineDescListsOccupantsAndJobSlotsWhenOfferedAndOwnerOrAbandoned() {
        var field = Loc(new FarmField());
        // A field offers five farmer slots but no housing, and with no owner it reads Abandoned.
        Assert.Equal("Farm field - Farmer: 0/5 - Abandoned", field.GetLineDesc());
        var house = Loc(new FarmHouse());
        var v = V(30);
        house.AddOccupant(v);
        house.AddWorker(v);
        // The house lists occupants and farmer slots, then the owner's name and family name.
        Assert.Equal("Farm house - Occupants: 1/10 - Farmer: 1/2 - Owner: " + v.name + " " + v.family.name, house.GetLineDesc());
        // abandon clears the owner while keeping occupants and workers.
        house.abandon();
        Assert.Equal("Farm house - Occupants: 1/10 - Farmer: 1/2 - Abandoned", house.GetLineDesc());
        var shed = Loc(new Location { name = "Shed", housingCapacity = 0, jobCapacity = 0 });
        // With no housing and no jobs only the name and ownership are shown.
        Assert.Equal("Shed - Abandoned", shed.GetLineDesc());
    }

    [Fact]
    public void StatsSettersAddResetZeroesAndAddStatsSumsPerStuff() {
        var s = new Stats();
        // The indexer assigns 10 to every stat.
        foreach (var k in s.Keys.ToArray()) s[k] = 10;
        s.food = 3;
        s.goods = 2;
        s.wealth = 4;
        s.happiness = -1;
        s.health = 5;
        s.maxHealth = 6;
        s.strength = 7;
        // Each property setter added to the 10; the fourth value, the villager count, stays at 10.
        Assert.Equal(new[] { 13, 12, 14, 10, 9, 15, 16, 17 }, s.Values);
        var t = new Stats();
        t[Stuffs.Villagers] = 2;
        t.food = 1;
        t.AddStats(s);
        // AddStats sums key by key: food 1 + 13 and villagers 2 + 10.
        Assert.Equal(new[] { 14, 12, 14, 12, 9, 15, 16, 17 }, t.Values);
        s.Reset();
        // Reset sets all eight stats to zero.
        Assert.Equal(new int[8], s.Values);
    }
}
