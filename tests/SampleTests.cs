/*
 * Tests for the inventory and animation sample scripts. The constructor fills an InvDatabase with
 * a sword at index 0 (levels 3–5) and a shield at index 1 (level 2 only). The tests drive the
 * scripts through play steps or OnClick notifications and check equipped items, the held item
 * shared by all slots, moving and turning transforms, and GUI output recorded by the host.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace ProjectJobTests;

public class SampleTests
{
    readonly InvDatabase db;
    readonly InvBaseItem sword = new InvBaseItem { name = "Sword", slot = InvBaseItem.Slot.Weapon, minItemLevel = 3, maxItemLevel = 5 };
    readonly InvBaseItem shield = new InvBaseItem { name = "Shield", slot = InvBaseItem.Slot.Shield, minItemLevel = 2, maxItemLevel = 2 };

    public SampleTests()
    {
        Host.Reset();
        db = Scene.Add<InvDatabase>("Database");
        db.items.Add(sword);
        db.items.Add(shield);
    }

    /// <summary>
    /// Delivers OnClick straight to the target's GameObject.
    /// </summary>
    static void Click(Component target) => UICamera.Notify(target.gameObject, "OnClick", null);

    [Fact]
    public void EquipItemsEquipsItsIdsAtStartAndWarnsOnAnUnknownId()
    {
        var hero = Scene.Add<EquipItems>("Hero");
        // Ids 1 and 0 are database indexes; 7 has no entry.
        hero.itemIDs = new[] { 1, 7, 0 };
        var console = Console.Out;
        var output = new StringWriter();
        // Console output is captured to read the warning and restored in finally, so a failure
        // doesn't leave later tests writing to this buffer.
        Console.SetOut(output);
        try { Host.Play(1); }
        finally { Console.SetOut(console); }

        // The hero had no InvEquipment, so EquipItems is expected to have added one.
        var equipment = hero.gameObject.GetComponent<InvEquipment>();
        var weapon = equipment.GetItem(InvBaseItem.Slot.Weapon);
        var worn = equipment.GetItem(InvBaseItem.Slot.Shield);
        // A game item's id is its database index, and its level lies in the base item's range, so
        // the shield's is exactly 2.
        Assert.Equal((0, sword), (weapon.id, weapon.baseItem));
        Assert.InRange(weapon.itemLevel, 3, 5);
        Assert.Equal((1, shield, 2), (worn.id, worn.baseItem, worn.itemLevel));
        Assert.Contains("Can't resolve the item ID of 7", output.ToString());
        // EquipItems removes itself once it has run.
        Assert.Null(hero.gameObject.GetComponent<EquipItems>());
    }

    [Fact]
    public void EquipItemsUsesTheEquipmentThereAndWithoutIdsOnlyRemovesItself()
    {
        var equipment = Scene.Add<InvEquipment>("Hero");
        var items = equipment.gameObject.AddComponent<EquipItems>();
        items.itemIDs = new[] { 0 };
        var idle = Scene.Add<EquipItems>("Idle");
        idle.itemIDs = new int[0];
        Host.Play(1);
        Assert.Same(sword, equipment.GetItem(InvBaseItem.Slot.Weapon).baseItem);
        // With an empty id list nothing is equipped, no InvEquipment is added and the script still
        // removes itself.
        Assert.Null(idle.gameObject.GetComponent<InvEquipment>());
        Assert.Null(idle.gameObject.GetComponent<EquipItems>());
    }

    [Fact]
    public void EquipRandomItemEquipsADatabaseItemWithItsIndexAsId()
    {
        var button = Scene.Add<EquipRandomItem>("Randomize");
        button.equipment = Scene.Add<InvEquipment>("Hero");
        // Forty random picks from two items make it near certain that both slots get filled; each
        // filled slot is then checked.
        for (int i = 0; i < 40; i++) Click(button);
        foreach (var slot in new[] { InvBaseItem.Slot.Weapon, InvBaseItem.Slot.Shield })
        {
            var item = button.equipment.GetItem(slot);
            // The id must equal the picked item's index in the database.
            Assert.Equal(db.items.IndexOf(item.baseItem), item.id);
            Assert.InRange(item.itemLevel, item.baseItem.minItemLevel, item.baseItem.maxItemLevel);
        }
    }

    [Fact]
    public void EquipRandomItemDoesNothingWithoutEquipmentOrItems()
    {
        var button = Scene.Add<EquipRandomItem>("Randomize");
        // The first click has no equipment and the second an empty database; neither may equip
        // anything.
        Click(button);
        db.items.Clear();
        button.equipment = Scene.Add<InvEquipment>("Hero");
        Click(button);
        Assert.Null(button.equipment.GetItem(InvBaseItem.Slot.Weapon));
        Assert.Null(button.equipment.GetItem(InvBaseItem.Slot.Shield));
    }

    [Fact]
    public void SlotsSwapTheHeldItemIn()
    {
        // Two separate game items of the same base item, so Same can tell which one sits where.
        InvGameItem first = new InvGameItem(0, sword), second = new InvGameItem(0, sword);
        var weaponSlot = Scene.Add<UIEquipmentSlot>("WeaponSlot");
        weaponSlot.equipment = Scene.Add<InvEquipment>("Hero");
        weaponSlot.slot = InvBaseItem.Slot.Weapon;
        // heldItem is static and shared by all slots; clicking a slot swaps it with the slot's
        // content.
        UIItemSlot.heldItem = first;
        Click(weaponSlot);
        // An empty slot takes the held item and leaves nothing held.
        Assert.Null(UIItemSlot.heldItem);
        UIItemSlot.heldItem = second;
        Click(weaponSlot);
        // A filled slot gives its item back to the hand and takes the one held.
        Assert.Same(first, UIItemSlot.heldItem);
        Assert.Same(second, weaponSlot.equipment.GetItem(InvBaseItem.Slot.Weapon));

        var storageSlot = Scene.Add<UIStorageSlot>("StorageSlot");
        storageSlot.storage = Scene.Add<UIItemStorage>("Bag");
        storageSlot.slot = 2;
        // Storage slot 2 follows the same swap: first click stores, second click takes back.
        Click(storageSlot);
        Assert.Null(UIItemSlot.heldItem);
        Assert.Same(first, storageSlot.storage.GetItem(2));
        Click(storageSlot);
        Assert.Same(first, UIItemSlot.heldItem);
        Assert.Null(storageSlot.storage.GetItem(2));

        Click(Scene.Add<UIEquipmentSlot>("Unlinked"));
        Click(Scene.Add<UIStorageSlot>("Unlinked"));
        // Slots with no equipment or storage linked leave the held item untouched.
        Assert.Same(first, UIItemSlot.heldItem);
    }

    [Fact]
    public void MoveAndRotateSamplesGoBackAndForth()
    {
        var mover = Scene.Add<MoveSample>("Mover");
        mover.transform.position = new Vector3(1, 0, 0);
        var turner = Scene.Add<RotateSample>("Turner");
        // The mover starts at x = 1, is expected to reach 3 and then come back to 1, while the
        // turner goes from 0° to 90° and back to 0°, each checked at the listed step counts.
        Host.Play(5);
        Assert.Equal(1f, mover.transform.position.x, 3);
        Host.Play(15);
        Assert.Equal(0f, turner.transform.eulerAngles.x, 3);
        Host.Play(35);
        Assert.Equal(3f, mover.transform.position.x, 2);
        Host.Play(15);
        Assert.Equal(90f, turner.transform.eulerAngles.x, 1);
        Host.Play(35);
        Assert.Equal(1f, mover.transform.position.x, 2);
        Host.Play(15);
        Assert.Equal(0f, turner.transform.eulerAngles.x, 1);
    }

    [Fact]
    public void SampleInfoShowsHelpAndOpensThePage()
    {
        Scene.Add<SampleInfo>("Info");
        Host.Play(1);
        // GUILayout.drawn records what the script drew this step, help text first.
        Assert.StartsWith("iTween can spin, shake, punch, move", GUILayout.drawn[0]);
        Assert.Contains("http://itween.pixelplacement.com", GUILayout.drawn);
        // No page opens until the link button is clicked and a further step runs.
        Assert.Null(Application.openedURL);
        GUILayout.Click("http://itween.pixelplacement.com");
        Host.Play(1);
        Assert.Equal("http://itween.pixelplacement.com", Application.openedURL);
    }
}
