using System;
using System.IO;
using System.Linq;
using SimpleJSON;
using UnityEngine;
using Xunit;
using Scr = ScreenManager.ScreenType;

/// <summary>
/// Steps the jobs of issue 9 share: a started game past its first prompts, a menu press, time away.
/// </summary>
public static class Play
{
    /// <summary>
    /// A first start with both prompts answered and closed, at that rank (set, then a second start so that no
    /// rank-up dialog is left over), on the Games screen.
    /// </summary>
    public static void Start(int rank = 0, bool offline = false)
    {
        World.Start(offline);
        World.Do("tap ProfileDialog.OnClosePressed");
        World.Do("wait 1");
        World.Do("tap GDPRDialog.OnOkPressed");
        World.Do("tap GDPRDialog.OnOkPressed");
        World.Do("wait 1");
        if (rank > 0)
        {
            PlayerData.Instance.Xp.Set((int)RankController.XP_VALUES[rank - 1]);
            World.Do("wait 1");
            Restart(offline);
        }
    }

    public static void Restart(bool offline = false)
    {
        World.Do("quit");
        World.Restart(offline);
    }

    /// <summary>
    /// A tap on the bottom menu's button of that screen.
    /// </summary>
    public static void Menu(Scr type)
    {
        World.Get<MainMenuController>().OnButtonPressed(Host.All<MainMenuButton>().First(b => b.Type == type));
        World.Do("wait 1");
    }

    public static float Money { get { return PlayerData.Instance.MoneyValue; } }

    /// <summary>
    /// The player was away that long since the last session ended: in the saved data file (read and written
    /// with the game's own cipher and salt) the session's end moves to that long before now, and the last daily
    /// claim moves with it.
    /// </summary>
    public static void Away(TimeSpan time)
    {
        string salt = (string)typeof(PlayerData).GetField("SAVE_SALT", System.Reflection.BindingFlags.NonPublic |
            System.Reflection.BindingFlags.Static).GetValue(null);
        string path = Path.Combine(World.DataFolder, "data.gd");
        JSONNode data = JSON.Parse(StringDecryptor.DecryptString(File.ReadAllText(path), salt));
        long shift = long.Parse(data["session"]["end"]) - (DateTime.UtcNow - time).Ticks;
        data["session"]["end"] = (long.Parse(data["session"]["end"]) - shift).ToString();
        if (data["daily"]["last"] != null)
            data["daily"]["last"] = (long.Parse(data["daily"]["last"]) - shift).ToString();
        File.WriteAllText(path, StringDecryptor.EncryptString(data.ToString(), salt));
    }
}

public class MenuTests
{
}
