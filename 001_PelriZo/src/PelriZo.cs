/*
 * Removes broken entries from shared game data so later code does not hit null references, using
 * Harmony patches that BepInEx applies when the plugin loads. Recipes missing their item chain are
 * dropped from the ObjectDB after it wakes or copies another database, before the player rebuilds
 * known recipes, and before the inventory UI lists recipes. Piece-table entries that are null or
 * lack a Piece component are pruned whenever piece tables are collected or updated. Every patch
 * edits the lists in place, so each removal is permanent for that list, and every patch catches
 * and logs its own exceptions.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using HarmonyLib;
using BepInEx;
using UnityEngine;

namespace PelriZo
{
    [BepInPlugin("com.melteno.qolfixes", "MelteNo QoL Fixes", "1.0.1")]
    public class MelteNoFixesPlugin : BaseUnityPlugin
    {
        /// <summary>
        /// BepInEx calls Awake once when the plugin loads; a patching error is only logged, so
        /// loading continues instead of failing.
        /// </summary>
        private void Awake()
        {
            Logger.LogInfo("[MelteNoFixes] Plugin loaded, applying QoL and UI stability patches...");

            try
            {
                var harmony = new Harmony("com.melteno.qolfixes");
                // PatchAll finds every HarmonyPatch-attributed class in this assembly, so adding a
                // new patch class needs no registration here.
                harmony.PatchAll(Assembly.GetExecutingAssembly());
                Logger.LogInfo("[MelteNoFixes] Successfully applied all stability patches!");
            }
            catch (Exception ex)
            {
                Logger.LogError($"[MelteNoFixes] Error applying patches: {ex}");
            }
        }
    }

    /// <summary>
    /// Global Safeguard: Prefix on Player.UpdateKnownRecipesList
    /// Prunes null recipes and pieces before the original code runs.
    /// </summary>
    [HarmonyPatch(typeof(Player), "UpdateKnownRecipesList")]
    public static class Patch_Player_UpdateKnownRecipesList
    {
        /// <summary>
        /// Runs before the original method on every call; the list removals are permanent, not just
        /// for this call.
        /// </summary>
        public static void Prefix(Player __instance)
        {
            try
            {
                if (ObjectDB.instance != null && ObjectDB.instance.m_recipes != null)
                {
                    // Each test guards the next dereference, so the order matters; a recipe whose
                    // item data exists but whose shared data is null is removed.
                    ObjectDB.instance.m_recipes.RemoveAll(r => 
                        r == null || r.m_item == null || r.m_item.m_itemData == null || r.m_item.m_itemData.m_shared == null);
                }

                if (__instance != null)
                {
                    Inventory inventory = __instance.GetInventory();
                    if (inventory != null)
                    {
                        List<PieceTable> tables = new List<PieceTable>();
                        // The Inventory.GetAllPieceTables postfix below has already pruned these
                        // tables, so the loop that follows is a second pass over the same pieces.
                        inventory.GetAllPieceTables(tables);
                        for (int i = 0; i < tables.Count; i++)
                        {
                            PieceTable pt = tables[i];
                            if (pt != null && pt.m_pieces != null)
                            {
                                // An entry survives only if it is non-null and has a Piece
                                // component.
                                pt.m_pieces.RemoveAll(p => p == null || p.GetComponent<Piece>() == null);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Swallowing the exception lets the original method still run.
                Debug.LogError($"[MelteNoFixes] Error in UpdateKnownRecipesList prefix: {ex}");
            }
        }
    }

    /// <summary>
    /// Piece Table Safeguard: Prefix on PieceTable.UpdateAvailable
    /// </summary>
    [HarmonyPatch(typeof(PieceTable), "UpdateAvailable", new Type[] { typeof(HashSet<string>), typeof(Player), typeof(bool), typeof(bool) })]
    public static class Patch_PieceTable_UpdateAvailable
    {
        // The Type array binds this prefix to just the four-parameter overload; other overloads
        // stay unpatched.
        public static void Prefix(PieceTable __instance)
        {
            try
            {
                if (__instance != null && __instance.m_pieces != null)
                {
                    __instance.m_pieces.RemoveAll(p => p == null || p.GetComponent<Piece>() == null);
                }
            }
            catch (Exception ex)
            {
                Debug.LogError($"[MelteNoFixes] Error in PieceTable.UpdateAvailable prefix: {ex}");
            }
        }
    }

    /// <summary>
    /// Inventory Safeguard: Postfix on Inventory.GetAllPieceTables
    /// Prunes null pieces from recently retrieved tables to prevent downstream errors.
    /// </summary>
    [HarmonyPatch(typeof(Inventory), "GetAllPieceTables")]
    public static class Patch_Inventory_GetAllPieceTables
    {
        /// <summary>
        /// Harmony fills this parameter with the original's own tables argument, matched by name,
        /// so renaming it would break the binding.
        /// </summary>
        public static void Postfix(List<PieceTable> tables)
        {
            try
            {
                if (tables == null) return;

                // Pruning alters the PieceTable objects themselves, so the effect outlives this
                // call.
                for (int i = 0; i < tables.Count; i++)
                {
                    PieceTable pt = tables[i];
                    if (pt != null && pt.m_pieces != null)
                    {
                        pt.m_pieces.RemoveAll(p => p == null || p.GetComponent<Piece>() == null);
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.LogError($"[MelteNoFixes] Error in GetAllPieceTables postfix: {ex}");
            }
        }
    }

    /// <summary>
    /// Shared cleaning routine for ObjectDB
    /// </summary>
    [HarmonyPatch(typeof(ObjectDB), "Awake")]
    public static class Patch_ObjectDB_Awake
    {
        /// <summary>
        /// Cleans recipes right after the database initialises, before other code reads them.
        /// </summary>
        public static void Postfix(ObjectDB __instance)
        {
            CleanObjectDB(__instance);
        }

        /// <summary>
        /// Shared with the CopyOtherDB patch; a null database or recipe list is skipped silently.
        /// </summary>
        public static void CleanObjectDB(ObjectDB db)
        {
            try
            {
                if (db != null && db.m_recipes != null)
                {
                    db.m_recipes.RemoveAll(r => 
                        r == null || r.m_item == null || r.m_item.m_itemData == null || r.m_item.m_itemData.m_shared == null);
                }
            }
            catch (Exception ex)
            {
                Debug.LogError($"[MelteNoFixes] Error in CleanObjectDB: {ex}");
            }
        }
    }

    [HarmonyPatch(typeof(ObjectDB), "CopyOtherDB")]
    public static class Patch_ObjectDB_CopyOtherDB
    {
        public static void Postfix(ObjectDB __instance)
        {
            // Copying from another database can bring broken recipes back in, so cleaning is
            // repeated after every copy.
            Patch_ObjectDB_Awake.CleanObjectDB(__instance);
        }
    }

    /// <summary>
    /// UI Safeguard: Prefix on InventoryGui.UpdateRecipeList
    /// </summary>
    [HarmonyPatch(typeof(InventoryGui), "UpdateRecipeList", new Type[] { typeof(List<Recipe>) })]
    public static class Patch_InventoryGui_UpdateRecipeList
    {
        // RemoveAll edits the caller's list in place, so the caller's list is shortened too, not
        // just the UI's view of it.
        public static void Prefix(ref List<Recipe> recipes)
        {
            try
            {
                if (recipes != null)
                {
                    recipes.RemoveAll(r => 
                        r == null || r.m_item == null || r.m_item.m_itemData == null || r.m_item.m_itemData.m_shared == null);
                }
            }
            catch (Exception ex)
            {
                Debug.LogError($"[MelteNoFixes] Error filtering recipes for UI: {ex}");
            }
        }
    }
}
