// The host's part: loads the plugin as BepInEx does, then clicks through a trinket picker.
using System;
using System.Linq;
using GalleDor;
using HarmonyLib;
using TMPro;
using UnityEngine;

Trinket[] catalogue =
[
    new() { name = "Dice", cost = 1 },
    new() { name = "Compass", cost = 2 },
    new() { name = "Lantern", cost = 3 },
    new() { name = "Chains", cost = 2, isBinding = true },
    new() { name = "Shackles", cost = 1, isBinding = true },
];
Console.WriteLine("usage: dotnet run --project example -- [Name | -Name]... (Dice 1, Compass 2, Lantern 3; bindings Chains 2, Shackles 1)");
// AddComponent sends Awake at once, so whatever the plugin does on load is finished before the
// next line counts Harmony's patched methods.
new GameObject("BepInEx_Manager").AddComponent<Plugin>();
Console.WriteLine($"loaded {MyPluginInfo.PLUGIN_NAME}: {Harmony.GetAllPatchedMethods().Count()} methods patched");

var gamemode = new Gamemode { name = "Endless" };
var picker = new GameObject("TrinketPicker").AddComponent<UI_TrinketPicker>();
picker.currentGamemode = gamemode;
// Icons are built and given the picker before any click, so per-icon state exists when the frame
// runs below.
var icons = catalogue.Select(t => new GameObject("Icon").AddComponent<UI_TrinketPicker_Icon>()).ToArray();
for (var i = 0; i < icons.Length; i++) icons[i].SetTrinket(catalogue[i], picker);
foreach (var click in args)
{
    // A leading minus makes the click report mouse button 1, otherwise button 0; code calling
    // Input.GetMouseButtonUp inside SelectTrinket sees that button, e.g. "-Dice" selects Dice with
    // button 1.
    Input.releasedButton = click.StartsWith('-') ? 1 : 0;
    // Single throws if the name, after all leading minuses are trimmed, matches no catalogue
    // entry.
    picker.SelectTrinket(catalogue.Single(t => t.name == click.TrimStart('-')));
}
// Update runs only here, once, after all clicks, so counters reflect the final selection.
MonoBehaviour.RunFrame();

foreach (var icon in icons)
{
    // Find gives null for an icon without a CountText child, printed as "none".
    var counter = icon.transform.Find("CountText")?.GetComponent<TMP_Text>();
    Console.WriteLine($"{icon.trinket.name} counter: {(counter == null ? "none" : $"\"{counter.text}\"")}");
}
Console.WriteLine($"cost text: \"{picker.costText.text}\"\nplay enabled: {picker.playButton.interactable}");
// GetGameMode is null when nothing was saved for "Endless", and the empty fallback prints nothing.
Console.WriteLine($"saved: {string.Join(", ", StatManager.saveData.GetGameMode("Endless")?.activeTrinkets ?? [])}");

var gameManager = new GameObject("GameManager").AddComponent<CL_GameManager>();
gameManager.baseGamemode = gamemode;
// Nothing here calls Start on its own, so it is called by hand before the cheat flag is read.
gameManager.Start();
Console.WriteLine($"run marked cheated: {CommandConsole.hasCheated}");
