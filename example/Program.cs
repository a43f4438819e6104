// The start: loads the plug-in as BepInEx does, then plays the game's part and drinks the slotted water dry.
using UnityEngine;

// Creating the component runs its Awake through the stub's AddComponent, so the plug-in is in
// place before any water is slotted or drunk.
new GameObject().AddComponent<WaterReslotting.WaterReslotting>();

var character = new Character { IsLocalPlayer = true };
CharacterManager.Instance.LocalCharacters.Add(character);
var inventory = character.Inventory;
inventory.EquippedBag = new Bag();
inventory.Pouch.AddItem(Water(WaterType.Rancid, 5));
inventory.Pouch.AddItem(Water(WaterType.Salt, 9));
inventory.EquippedBag.Container.AddItem(Water(WaterType.Fresh, 3));
var slotted = Water(WaterType.Clean, 2);
character.QuickSlotMngr.SetQuickSlot(0, slotted, true);

Print("before drinking");
// The loop follows the original container rather than the slot, so it stops after two uses even if
// the slot is given another container.
while (slotted.RemainingUse > 0)
{
    slotted.OnUse(character);
}
Print("after drinking it dry");

WaterContainer Water(WaterType water, int uses) => new WaterContainer { ContainedWater = water, RemainingUse = uses };

void Print(string when)
{
    // Reading the slot afresh shows whichever container it holds at that moment.
    var water = (WaterContainer)character.QuickSlotMngr.GetQuickSlot(0).ActiveItem;
    System.Console.WriteLine($"Quick slot 1 {when}: {water.ContainedWater} water, {water.RemainingUse} uses left");
}
