/*
 * Checks with xUnit that a dry or undrinkable water container in a quick slot gets swapped for a
 * usable one from the pouch or equipped bag. A static constructor loads the plug-in once. Each
 * test gets a fresh instance whose constructor slots a dry Clean container at index 2 and puts a
 * Fresh spare with 3 uses in the pouch. Each test then calls one game method and checks what index
 * 2 holds.
 */
using UnityEngine;
using Xunit;

public class WaterReslottingTests
{
    // The plug-in is loaded once, as the loader loads it: its Awake applies the Harmony patches.
    static WaterReslottingTests() => new GameObject().AddComponent<WaterReslotting.WaterReslotting>();

    private readonly Character character = new Character { IsLocalPlayer = true };
    private readonly WaterContainer slotted = Water(WaterType.Clean, 0);
    private readonly WaterContainer spare = Water(WaterType.Fresh, 3);

    public WaterReslottingTests()
    {
        // The manager is a static shared by every test, so earlier characters are cleared to keep
        // this one first.
        CharacterManager.Instance.LocalCharacters.Clear();
        CharacterManager.Instance.LocalCharacters.Add(character);
        character.Inventory.EquippedBag = new Bag();
        character.QuickSlotMngr.SetQuickSlot(2, slotted, true);
        character.Inventory.Pouch.AddItem(spare);
    }

    private static WaterContainer Water(WaterType water, int uses) => new WaterContainer { ContainedWater = water, RemainingUse = uses };

    private Item Slotted => character.QuickSlotMngr.GetQuickSlot(2).ActiveItem;

    [Fact]
    public void DrinkingTheSlottedContainerDryReslots()
    {
        slotted.RemainingUse = 1;
        slotted.OnUse(character);
        Assert.Same(spare, Slotted);
    }

    [Fact]
    public void EndOfLoadingReslots()
    {
        CharacterManager.Instance.OnAllPlayersDoneLoading();
        Assert.Same(spare, Slotted);
    }

    [Fact]
    public void EmptyingTheSlottedContainerReslots()
    {
        slotted.RemainingUse = 5;
        slotted.Empty();
        Assert.Same(spare, Slotted);
    }

    [Theory]
    [InlineData(WaterType.Salt)]
    [InlineData(WaterType.Poison)]
    [InlineData(WaterType.Sap)]
    public void FillingWithUndrinkableWaterReslots(WaterType water)
    {
        slotted.Fill(water, 5);
        Assert.Same(spare, Slotted);
    }

    [Fact]
    public void MovingAContainerIntoThePouchReslots()
    {
        WaterContainer clean = Water(WaterType.Clean, 2);
        // Putting it in another container first gives it a parent, so TryMoveTo moves it from
        // there into the pouch.
        new ItemContainer().AddItem(clean);
        new ItemDisplay { RefItem = clean }.TryMoveTo(character.Inventory.Pouch);
        Assert.Same(clean, Slotted);
    }

    [Fact]
    public void TakingAContainerReslots()
    {
        WaterContainer clean = Water(WaterType.Clean, 2);
        character.Inventory.TakeItem(clean, false);
        Assert.Same(clean, Slotted);
    }

    [Fact]
    public void CleanerWaterFromPouchOrBagBeatsMoreUsesAndADryContainerIsNeverChosen()
    {
        // Expects the bag's Fresh container with 5 uses to win over the pouch's Rancid one with 9
        // uses and the spare Fresh one with 3 uses. The Clean container with 0 uses is passed
        // over.
        WaterContainer fresh = Water(WaterType.Fresh, 5);
        character.Inventory.Pouch.AddItem(Water(WaterType.Clean, 0));
        character.Inventory.Pouch.AddItem(Water(WaterType.Rancid, 9));
        character.Inventory.EquippedBag.Container.AddItem(fresh);
        slotted.Empty();
        Assert.Same(fresh, Slotted);
    }

    [Fact]
    public void NothingIsTouchedWithoutADryOrUndrinkableSlotOrALocalPlayer()
    {
        // Rancid water with one use left counts here as neither dry nor undrinkable, so the slot
        // is kept.
        slotted.Fill(WaterType.Rancid, 1);
        Assert.Same(slotted, Slotted);
        character.IsLocalPlayer = false;
        slotted.Empty();
        Assert.Same(slotted, Slotted);
    }
}
