// Stand-in for the game Outward, which can't be had here: only the game's types and members that the plug-in,
// its tests and its start use. Each method that the plug-in patches has exactly one overload.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public enum WaterType { Clean, Fresh, Salt, Rancid, Magic, Pure, Healing, Poison, Sap }

public class Item : Object
{
    public ItemContainer ParentContainer;
    public virtual int RemainingAmount => 1;
}

public class WaterContainer : Item
{
    public WaterType ContainedWater;
    public int RemainingUse;
    public override int RemainingAmount => RemainingUse;

    public void OnUse(Character character) => RemainingUse--;

    public void Empty() => RemainingUse = 0;

    public void Fill(WaterType water, int uses)
    {
        ContainedWater = water;
        RemainingUse = uses;
    }
}

public class ItemContainer : Object
{
    private readonly List<Item> items = new List<Item>();

    // Takes the item out of the container it was in.
    public void AddItem(Item item)
    {
        item.ParentContainer?.items.Remove(item);
        items.Add(item);
        item.ParentContainer = this;
    }

    public List<T> GetItemOfType<T>() => items.OfType<T>().ToList();
}

public class Bag : Item
{
    public ItemContainer Container = new ItemContainer();
}

public class ItemDisplay
{
    public Item RefItem;

    public void TryMoveTo(ItemContainer container) => container.AddItem(RefItem);
}

public class QuickSlot
{
    public Item ActiveItem;
}

public class CharacterQuickSlotManager : Object
{
    private readonly QuickSlot[] quickSlots = new QuickSlot[8];

    public int QuickSlotCount => quickSlots.Length;

    public QuickSlot GetQuickSlot(int index) => quickSlots[index] ??= new QuickSlot();

    public void SetQuickSlot(int index, Item item, bool _) => GetQuickSlot(index).ActiveItem = item;
}

public class CharacterInventory : Object
{
    public ItemContainer Pouch = new ItemContainer();
    public Bag EquippedBag;

    public void TakeItem(Item takenItem, bool _) => Pouch.AddItem(takenItem);
}

public class Character : Object
{
    public bool IsLocalPlayer;
    public CharacterInventory Inventory = new CharacterInventory();
    public CharacterQuickSlotManager QuickSlotMngr = new CharacterQuickSlotManager();
}

public class CharacterManager
{
    public static readonly CharacterManager Instance = new CharacterManager();
    public readonly List<Character> LocalCharacters = new List<Character>();

    public Character GetFirstLocalCharacter() => LocalCharacters.FirstOrDefault();

    // The game's event; Harmony hooks it.
    public void OnAllPlayersDoneLoading()
    {
    }
}
