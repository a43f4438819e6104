/*
 * A BepInEx plugin that uses Harmony postfixes on water-container use, fill and empty, on the end
 * of player loading, and on item moves and pickups to call ReslotWaterContainer. That method finds
 * the first quick slot holding a water container that is empty or holds Poison, Salt or Sap water.
 * It then fills that slot with the highest-rated container from the pouch, the equipped bag, or a
 * container just taken. At most one slot changes per event.
 */
using BepInEx;
using HarmonyLib;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace WaterReslotting
{

    [BepInPlugin(ID, NAME, VERSION)]
    public class WaterReslotting : BaseUnityPlugin
    {

        /// <summary>
        /// Also used as the Harmony instance id in Awake.
        /// </summary>
        private const string ID = "com.outward.ixteria.waterreslotting";
        private const string NAME = "Water Reslotting";
        private const string VERSION = "1.4";

        private void Awake()
        {
            // Applies every HarmonyPatch-attributed nested class in this assembly; without it no
            // postfix below runs.
            new Harmony(ID).PatchAll(Assembly.GetExecutingAssembly());
        }


        private static void ReslotWaterContainer(WaterContainer transferredWaterContainer)
        {
            WaterContainer ReplacementWaterContainer = null;
            int ReslotIndex = -1;

            Character character = CharacterManager.Instance.GetFirstLocalCharacter();
            // Quietly skips the call when there is no local player or it lacks an inventory or
            // quick-slot manager, as can happen during loading.
            if (!character || !character.IsLocalPlayer || !character.Inventory || !character.QuickSlotMngr)
            {
                return;
            }

            // Scans slots in index order and stops at the first bad one, so a second bad slot
            // waits for the next triggering event.
            for (int i = 0; i < character.QuickSlotMngr.QuickSlotCount; i++)
            {
                QuickSlot quickSlot = character.QuickSlotMngr.GetQuickSlot(i);
                WaterContainer SlotWaterContainer = quickSlot.ActiveItem as WaterContainer;
                if (quickSlot.ActiveItem && SlotWaterContainer)
                {
                    if (quickSlot.ActiveItem.RemainingAmount == 0 || SlotWaterContainer.ContainedWater == WaterType.Poison || SlotWaterContainer.ContainedWater == WaterType.Salt || SlotWaterContainer.ContainedWater == WaterType.Sap)
                    {
                        ReslotIndex = i;
                        break;
                    }
                }
            }

            // -1 is the sentinel meaning no slot needs replacing, so the inventory is never
            // searched in that case.
            if (ReslotIndex == -1) {
                return;
            }

            ReplacementWaterContainer = FindBestMatch(character.Inventory, transferredWaterContainer);

            // With no candidate rated above zero the bad slot is left as it is.
            if (ReplacementWaterContainer)
            {
                character.QuickSlotMngr.SetQuickSlot(ReslotIndex, ReplacementWaterContainer, true);
            }
        }

        private static WaterContainer FindBestMatch(CharacterInventory Inventory, WaterContainer TransferredWaterContainer = null)
        {
            int BestRating = 0;
            WaterContainer BestMatch = null;

            var bagContents = new List<WaterContainer>();
            // Candidates are ordered pouch, then bag, then the transferred container; because of
            // the strict comparison below, ties go to the earliest.
            bagContents.AddRange(Inventory.Pouch.GetItemOfType<WaterContainer>());
            if (Inventory.EquippedBag)
            {
                bagContents.AddRange(Inventory.EquippedBag.Container.GetItemOfType<WaterContainer>());
            }

            // Only a taken container with uses left is added as an extra candidate.
            if (TransferredWaterContainer && TransferredWaterContainer.RemainingUse > 0)
            {
                bagContents.Add(TransferredWaterContainer);
            }

            if (bagContents.Count == 0)
            {
                return null;
            }
            for (int i = 0; i < bagContents.Count; i++)
            {
                // BestRating starts at 0, so containers rated 0, meaning no remaining uses, can
                // never be chosen.
                int Rating = GetWaterContainerRating(bagContents[i]);

                if (Rating > BestRating)
                    BestMatch = bagContents[i];
                BestRating = System.Math.Max(BestRating, Rating);
            }
            return BestMatch;
        }

        private static int GetWaterContainerRating(WaterContainer Item)
        {
            // The rating ranks lower WaterType values first, then by uses. For example, if the
            // enum had 5 names, value 0 with 3 uses gives 5*10+3=53, while value 1 with 9 uses
            // gives 4*10+9=49. However, value 1 with 14 uses gives 54 and would win, because uses
            // above 10 cross the type bands.
            int enumLength = System.Enum.GetNames(typeof(WaterType)).Length;

            if (Item.RemainingUse == 0)
                return 0;
            return (enumLength - (int)Item.ContainedWater) * 10 + Item.RemainingUse;
        }

        [HarmonyPatch(typeof(WaterContainer), nameof(WaterContainer.OnUse))]
        private class WaterContainer_OnUse
        {
            [HarmonyPostfix]
            public static void Patch(ref WaterContainer __instance)
            {
                // Passes null, so only pouch and bag contents are considered.
                ReslotWaterContainer(null);
            }
        }

        // When the game is loaded for the first time
        [HarmonyPatch(typeof(CharacterManager), nameof(CharacterManager.OnAllPlayersDoneLoading))]
        private class CharacterManager_OnAllPlayersDoneLoading
        {
            [HarmonyPostfix]
            public static void Patch()
            {
                ReslotWaterContainer(null);
            }
        }

        // When a water container is emptied
        [HarmonyPatch(typeof(WaterContainer), nameof(WaterContainer.Empty))]
        private class WaterContainer_Empty
        {
            [HarmonyPostfix]
            public static void Patch()
            {
                ReslotWaterContainer(null);
            }
        }

        // When a water container is filled
        [HarmonyPatch(typeof(WaterContainer), nameof(WaterContainer.Fill))]
        private class WaterContainer_Fill
        {
            [HarmonyPostfix]
            public static void Patch()
            {
                ReslotWaterContainer(null);
            }
        }

        // When an item is locally added to the inventory
        [HarmonyPatch(typeof(ItemDisplay), nameof(ItemDisplay.TryMoveTo), new System.Type[]
        {
                typeof(ItemContainer)
        })]
        private class ItemDisplay_TryMoveTo
        {
            [HarmonyPostfix]
            public static void Patch()
            {
                ReslotWaterContainer(null);
            }
        }

        // When an item is taken into the inventory
        [HarmonyPatch(typeof(CharacterInventory), nameof(CharacterInventory.TakeItem), new System.Type[]
        {
            typeof(Item),
            typeof(bool)
        })]
        private class CharacterInventory_TakeItem
        {
            [HarmonyPostfix]
            public static void Patch(ref Item takenItem)
            {
                // A non-water item becomes null through the `as` cast, leaving the search to pouch
                // and bag only.
                ReslotWaterContainer(takenItem as WaterContainer);
            }
        }
    }
}
