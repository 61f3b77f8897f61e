/*
 * Lets the trinket picker accept any selection, including repeated copies of non-binding trinkets,
 * without enforcing the binding budget. The SelectTrinket prefix replaces the game's method, saves
 * the selection and stores whether cost exceeds budget as the "trinketsOvermax" setting. The
 * game-manager prefix reads that setting at run start and marks the run as cheated. The transpiler
 * rewrites the picker's over-budget message, and the icon postfix attaches a live copy counter.
 */
using System;
using HarmonyLib;
using System.Collections.Generic;
using System.Linq;
using System.Reflection.Emit;
using UnityEngine;
using TMPro;
using Unity.VisualScripting;
namespace GalleDor
{
    public class Patches
    {
        [HarmonyPatch(typeof(UI_TrinketPicker), nameof(UI_TrinketPicker.SelectTrinket))]
        [HarmonyPrefix]
        [HarmonyWrapSafe]
        public static bool SelectTrinket(UI_TrinketPicker __instance, Trinket t)
        {
            // This entire thing is pretty much copied from UI_TrinketPicker.SelectTrinket with the cost checks removed.

            __instance.ShowTrinketDescription(t);
            int trinketCost = 0;
            // The budget starts at 1 and each selected binding adds its cost; it is only compared
            // with trinket cost to set the overmax flag, never to block selection.
            int bindingBudget = 1;
            bool alreadyHas = __instance.selectedTrinkets.Any(x => x.name == t.name);
            // A right-button release means removal rather than adding a copy.
            bool rightClick = Input.GetMouseButtonUp(1);
            // Bindings toggle on any click, while a selected non-binding trinket is removed only
            // on right-click; a left-click adds another copy below.
            if (alreadyHas && (rightClick || t.isBinding))
            {
                if (__instance.selectedTrinkets.Remove(t))
                {
                    AudioManager.PlayUISound((t.isBinding) ? __instance.bindingDeselectClip : __instance.trinketDeselectClip, 1f, 1f);
                }
            }
            else
            {
                AudioManager.PlayUISound((t.isBinding) ? __instance.bindingSelectClip : __instance.trinketSelectClip, 1f, 1f);
            }
            // Totals are summed before t is added, so an added trinket's cost is counted
            // separately below.
            foreach (var trinket in __instance.selectedTrinkets)
            {
                if (!trinket.isBinding)
                {
                    trinketCost += trinket.cost;
                    continue;
                }
                bindingBudget += trinket.cost;
            }
            if (!rightClick || (t.isBinding && !alreadyHas))
            {
                if (t.isBinding)
                {
                    // An already selected binding was removed above and is not re-added, which
                    // completes the toggle.
                    if (!alreadyHas)
                    {
                        bindingBudget += t.cost;
                        __instance.selectedTrinkets.Add(t);
                    }
                }
                else
                {
                    trinketCost += t.cost;
                    __instance.selectedTrinkets.Add(t);
                }
            }
            __instance.playButton.interactable = true; // we won't check cost so this is unnecessary AND we need the button clickable to start the game.
            __instance.costText.text = "";
            StatManager.saveData.SetGamemodeTrinkets(__instance.currentGamemode.GetGamemodeName(true), __instance.selectedTrinkets.Select(x => x.name).ToList());
            // Example: trinkets costing 2 and 3 give trinketCost 5 against bindingBudget 1, so
            // overmax is saved true; adding a binding of cost 4 raises the budget to 5 and the
            // flag becomes false.
            StatManager.saveData.SetSetting(__instance.currentGamemode.GetGamemodeName(true), "trinketsOvermax", trinketCost > bindingBudget);
            __instance.UpdateTrinketActivation();
            // Returning false skips the game's own SelectTrinket.
            return false;
        }

        [HarmonyPatch(typeof(UI_TrinketPicker), nameof(UI_TrinketPicker.UpdateTrinketActivation))]
        [HarmonyTranspiler]
        [HarmonyWrapSafe]
        static IEnumerable<CodeInstruction> Transpiler(IEnumerable<CodeInstruction> instructions)
        {
            // Replaces the "Too expensive!" text with a leaderboard notice and flips the following false constant to true
            int textIndex = -1;
            int flagIndex = -1;
            var codes = new List<CodeInstruction>(instructions);
            for (int i = 0; i < codes.Count; ++i)
            {
                CodeInstruction instruction = codes[i];
                // Only the first ldc.i4.0 after the message string is changed, so constants before
                // it are left alone.
                if (textIndex != -1 && flagIndex == -1 && instruction.opcode == OpCodes.Ldc_I4_0)
                {
                    flagIndex = i;
                    break;
                }
                // Instructions are matched by their text form, which must equal the game's red
                // message exactly.
                if (instruction.ToString() == "ldstr \"<color=\\\"red\\\">Too expensive!\"")
                {
                    textIndex = i;
                }
            }
            codes[textIndex].operand = "<color=\"yellow\">Leaderboards disabled.";
            codes[flagIndex].opcode = OpCodes.Ldc_I4_1;
            return codes.AsEnumerable();
        }

        [HarmonyPatch(typeof(CL_GameManager), nameof(CL_GameManager.Start))]
        [HarmonyPrefix]
        [HarmonyWrapSafe]
        public static void LeaderboardPatch(CL_GameManager __instance)
        {
            // Runs before the game's Start, which still executes afterwards; only runs whose
            // gamemode has the overmax setting are flagged.
            if (!__instance.baseGamemode.HasActiveSetting("trinketsOvermax")) return;
            CommandConsole.hasCheated = true;
            Plugin.Logger.LogMessage("Run has overmax trinkets. Enabling cheats");
        }

        [HarmonyPatch(typeof(UI_TrinketPicker_Icon), nameof(UI_TrinketPicker_Icon.SetTrinket))]
        [HarmonyPostfix]
        [HarmonyWrapSafe]
        static void PatchSetTrinket(UI_TrinketPicker_Icon __instance, Trinket t, UI_TrinketPicker picker = null)
        {
            // Icons set without a picker, and binding icons, get no counter.
            if (picker == null) return;
            if (t.isBinding) return;
            var existing = __instance.transform.Find("CountText") as RectTransform;
            // SetTrinket can run again on the same icon; the named child prevents adding a second
            // counter.
            if (existing != null) return;
            // Cloning the picker's cost text reuses its text setup; the lines below restyle it and
            // place it at the icon's bottom-left.
            var countText = UnityEngine.Object.Instantiate(picker.costText.gameObject, __instance.transform).transform as RectTransform;
            var text = countText.GetComponent<TMP_Text>();
            countText.name = "CountText";
            countText.pivot = new Vector2(0, 0);
            countText.anchoredPosition = new Vector2(0, -64);
            countText.SetSiblingIndex(3);
            text.margin = new Vector4(0, 0, 0, 0);
            text.text = "";
            text.color = Color.yellow;
            text.fontStyle = FontStyles.Bold;
            text.fontSize = 16;
            // Without raycasts the label cannot intercept clicks meant for the icon.
            text.raycastTarget = false;
            text.alignment = TextAlignmentOptions.BottomLeft;
            var handler = countText.AddComponent<TrinketCountHandler>();
            handler.text = text;
            handler.parent = picker;
            handler.trinketName = t.name;
        }
    }

    /// <summary>
    /// Each frame, shows "Nx" when N &gt; 1 copies of the trinket are saved as active for the
    /// picker's current gamemode, and blank otherwise.
    /// </summary>
    internal class TrinketCountHandler : MonoBehaviour
    {
        public TMP_Text text;
        public UI_TrinketPicker parent;
        public string trinketName;

        private void Update()
        {
            var gamemode = StatManager.saveData.GetGameMode(parent.currentGamemode.GetGamemodeName(true));
            if (gamemode == null) return;
            var trinketCount = gamemode.activeTrinkets.Count(x => x == trinketName);
            if (trinketCount <= 1)
            {
                text.text = "";
                return;
            }
            text.text = $"{trinketCount}x";
        }
    }
}
