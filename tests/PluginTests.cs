using System;
using System.IO;
using System.Linq;
using GalleDor;
using HarmonyLib;
using TMPro;
using UnityEngine;
using Xunit;

// One class, so the tests run in turn over the stand-ins' static state.
public class PluginTests
{
    readonly Gamemode gamemode = new() { name = "Test" };
    readonly UI_TrinketPicker picker;
    readonly Trinket dice = new() { name = "Dice", cost = 2 };
    readonly Trinket chains = new() { name = "Chains", cost = 1, isBinding = true };

    /// <summary>
    /// Static, so the plugin loads once for the whole class rather than once per test.
    /// </summary>
    static PluginTests() => new GameObject("Manager").AddComponent<Plugin>();

    public PluginTests()
    {
        // StatManager.saveData is static, so without this, picks would carry over between tests.
        StatManager.saveData = new SaveData();
        CommandConsole.hasCheated = false;
        picker = new GameObject("Picker").AddComponent<UI_TrinketPicker>();
        picker.currentGamemode = gamemode;
    }

    void Click(Trinket t, int button = 0)
    {
        Input.releasedButton = button;
        picker.SelectTrinket(t);
    }

    /// <summary>
    /// Throws if nothing was saved for "Test", since GetGameMode then returns null.
    /// </summary>
    string Saved => string.Join(",", StatManager.saveData.GetGameMode("Test").activeTrinkets);
    bool Overmax => gamemode.HasActiveSetting("trinketsOvermax");

    [Fact]
    public void LoadingThePluginPatchesFourMethods()
    {
        Assert.Equal("CL_GameManager.Start UI_TrinketPicker.SelectTrinket UI_TrinketPicker.UpdateTrinketActivation UI_TrinketPicker_Icon.SetTrinket",
            string.Join(" ", Harmony.GetAllPatchedMethods().Select(m => $"{m.DeclaringType.Name}.{m.Name}").Order(StringComparer.Ordinal)));
    }

    [Fact]
    public void PickingPastTheBudgetIsAllowedAndFlagged()
    {
        // Dice costs 2 against an allowance of 1 plus binding cost 0, so the selection is over.
        Click(dice);
        Assert.True(Overmax);
        // With Chains the allowance is 1 + 1 = 2, and Dice's 2 fits.
        Click(chains);
        Assert.False(Overmax);
        Assert.Equal("", picker.costText.text);
        // A second Dice makes 4 against 2: kept as a duplicate, flagged, and play stays enabled.
        Click(dice);
        Assert.Equal("Dice,Chains,Dice", Saved);
        Assert.True(Overmax);
        Assert.Equal("<color=\"yellow\">Leaderboards disabled.", picker.costText.text);
        Assert.True(picker.playButton.interactable);
    }

    [Fact]
    public void RemovingACopyOrABindingRecomputesTheFlag()
    {
        var output = new StringWriter();
        Console.SetOut(output);
        Click(chains);
        Click(dice);
        Click(dice);
        // Button 1 removes one Dice copy, leaving 2 against an allowance of 2.
        Click(dice, 1);
        Assert.Equal("Chains,Dice", Saved);
        Assert.False(Overmax);
        // Without Chains the allowance drops to 1, so the remaining Dice at 2 is over again.
        Click(chains);
        Assert.Equal("Dice", Saved);
        Assert.True(Overmax);
        Assert.EndsWith("trinketDeselect\nsound: bindingDeselect\n", output.ToString());
    }

    [Fact]
    public void StartingARunMarksItCheatedOnlyPastTheBudget()
    {
        var run = new GameObject("GameManager").AddComponent<CL_GameManager>();
        run.baseGamemode = gamemode;
        Click(chains);
        Click(dice);
        // Chains plus one Dice is within the allowance, so starting the run leaves the flag clear.
        run.Start();
        Assert.False(CommandConsole.hasCheated);
        Click(dice);
        run.Start();
        Assert.True(CommandConsole.hasCheated);
    }

    [Fact]
    public void IconsCountSavedCopiesEachFrame()
    {
        Transform Icon(Trinket t, UI_TrinketPicker p)
        {
            var icon = new GameObject("Icon").AddComponent<UI_TrinketPicker_Icon>();
            icon.SetTrinket(t, p);
            return icon.transform;
        }
        var diceIcon = Icon(dice, picker);
        // A second SetTrinket on the same icon must not add another CountText child.
        diceIcon.GetComponent<UI_TrinketPicker_Icon>().SetTrinket(dice, picker);
        Assert.Single(diceIcon.children);
        // A binding gets no counter, and neither does an icon set without a picker.
        Assert.Null(Icon(chains, picker).Find("CountText"));
        Assert.Null(Icon(dice, null).Find("CountText"));
        var counter = diceIcon.Find("CountText").GetComponent<TMP_Text>();
        Click(dice);
        Click(dice);
        MonoBehaviour.RunFrame();
        // Two saved copies read "2x"; after one is removed, a single copy shows an empty counter.
        Assert.Equal("2x", counter.text);
        Click(dice, 1);
        MonoBehaviour.RunFrame();
        Assert.Equal("", counter.text);
    }
}
