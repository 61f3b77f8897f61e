// Stand-in for the game's own classes that the plugin patches and reads.
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Trinket : ScriptableObject
{
    public int cost;
    public bool isBinding;
}

public class Gamemode : ScriptableObject
{
    public string GetGamemodeName(bool includeSuffix) => name;

    public bool HasActiveSetting(string setting) =>
        StatManager.saveData.GetGameMode(name)?.settings.GetValueOrDefault(setting) ?? false;
}

public class UI_TrinketPicker : MonoBehaviour
{
    public List<Trinket> selectedTrinkets = new();
    public AudioClip trinketSelectClip, trinketDeselectClip, bindingSelectClip, bindingDeselectClip;
    public Button playButton;
    public TMP_Text costText;
    public Gamemode currentGamemode;

    void Awake()
    {
        costText = new GameObject("CostText").AddComponent<TMP_Text>();
        playButton = new GameObject("PlayButton").AddComponent<Button>();
        trinketSelectClip = new AudioClip { name = "trinketSelect" };
        trinketDeselectClip = new AudioClip { name = "trinketDeselect" };
        bindingSelectClip = new AudioClip { name = "bindingSelect" };
        bindingDeselectClip = new AudioClip { name = "bindingDeselect" };
    }

    public void ShowTrinketDescription(Trinket t)
    {
    }

    int Cost(bool bindings) => selectedTrinkets.Where(x => x.isBinding == bindings).Sum(x => x.cost);

    public void SelectTrinket(Trinket t)
    {
        ShowTrinketDescription(t);
        if (!selectedTrinkets.Remove(t) && (t.isBinding || Cost(false) + t.cost <= 1 + Cost(true))) selectedTrinkets.Add(t);
        UpdateTrinketActivation();
    }

    public void UpdateTrinketActivation()
    {
        if (Cost(false) > 1 + Cost(true))
        {
            costText.text = "<color=\"red\">Too expensive!";
            playButton.interactable = false;
        }
        else
        {
            playButton.interactable = true;
        }
    }
}

public class UI_TrinketPicker_Icon : MonoBehaviour
{
    public Trinket trinket;

    public void SetTrinket(Trinket t, UI_TrinketPicker picker = null)
    {
        trinket = t;
    }
}

public class CL_GameManager : MonoBehaviour
{
    public Gamemode baseGamemode;

    public void Start()
    {
    }
}

public static class CommandConsole
{
    public static bool hasCheated;
}

public static class AudioManager
{
    // No sound device here: the clip's name goes to the console.
    public static void PlayUISound(AudioClip clip, float volume, float pitch) => Console.WriteLine($"sound: {clip.name}");
}

public static class StatManager
{
    public static SaveData saveData = new();
}

public class SaveData
{
    public Dictionary<string, GamemodeSave> gamemodes = new();

    public GamemodeSave GetGameMode(string gamemode) => gamemodes.GetValueOrDefault(gamemode);

    GamemodeSave Entry(string gamemode) => gamemodes.TryGetValue(gamemode, out var entry) ? entry : gamemodes[gamemode] = new();

    public void SetGamemodeTrinkets(string gamemode, List<string> trinkets) => Entry(gamemode).activeTrinkets = trinkets;

    public void SetSetting(string gamemode, string setting, bool value) => Entry(gamemode).settings[setting] = value;
}

public class GamemodeSave
{
    public List<string> activeTrinkets = new();
    public Dictionary<string, bool> settings = new();
}
