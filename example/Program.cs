// The start: plays Unity's part for the game. Builds scene 0, runs it, reads one command a line from standard input
// and prints the screen after each. Debug output goes to standard error.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main(string[] args)
    {
        string data = args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "save");
        Directory.CreateDirectory(data);
        Scenes.Register(data);
        Engine.Start(0);
        Engine.Frame();
        Console.WriteLine(Screen());
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            if (line.Trim().Length == 0) continue;
            try { Command(line.Trim()); }
            catch (Exception e) { Console.WriteLine("? " + e.Message); }
            Console.WriteLine(Screen());
        }
    }

    /// <summary>Carries out one command of the start's list.</summary>
    public static void Command(string line)
    {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (w[0])
        {
            case "wait": Engine.Run(float.Parse(w[1], CultureInfo.InvariantCulture)); break;
            case "tap":
                Input.SetMouseButton(0, true);
                Engine.Frame();
                Input.SetMouseButton(0, false);
                Engine.Frame();
                break;
            case "hold" when w.Length > 1: Input.SetKey(Enum.Parse<KeyCode>(w[1]), true); Engine.Frame(); break;
            case "release" when w.Length > 1: Input.SetKey(Enum.Parse<KeyCode>(w[1]), false); Engine.Frame(); break;
            case "hold": Input.SetMouseButton(0, true); Engine.Frame(); break;
            case "release": Input.SetMouseButton(0, false); Engine.Frame(); break;
            case "click":
                // A click takes two frames, as a tap does; a scene it loads has started by the second.
                Click(w[1], w.Length > 2 ? int.Parse(w[2]) : 0);
                Engine.Frame();
                Engine.Frame();
                break;
            default: throw new ArgumentException("unknown command " + w[0]);
        }
    }

    static T Find<T>() where T : Component => Engine.SceneObjects().Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);

    /// <summary>The buttons the scenes wire, each to the game's own handler.</summary>
    static void Click(string button, int n)
    {
        switch (button)
        {
            case "again": Find<GameOver>().GameAgain(); break;
            case "revive":
                GameState.instance.Pause();
                YoMob.instance.ShowAd();
                break;
            case "store": Loadout.instance.showDecorationPopUp(); break;
            case "volume": Loadout.instance.ChangeVolume(); break;
            case "vibrate": Loadout.instance.ChangeVibrate(); break;
            case "buy": Find<StoreManager>().BuyCharacters(n); break;
            case "close": Find<StoreManager>().CloseStore(); break;
            case "pay": GooglePlayPay.instance.BuyProductID("ad_01"); break;
            case "restore": GooglePlayPay.instance.RestorePurchases(); break;
            case "pause": GameState.instance.Pause(); break;
            case "resume": GameState.instance.Resume(); break;
            default: throw new ArgumentException("no button " + button);
        }
    }

    /// <summary>The top state, every active Text and Slider, and the enemies on the field.</summary>
    public static string Screen()
    {
        var live = Engine.SceneObjects().Where(g => g.activeInHierarchy).ToList();
        var lines = live.SelectMany(g => g.GetComponents<Text>().Select(t => g.name + ": " + t.text)
            .Concat(g.GetComponents<Slider>().Select(s => g.name + ": " + s.value.ToString("0", CultureInfo.InvariantCulture))));
        string state = Engine.scene == 1 ? "scene 1" : GameManager.instance.topState.GetName();
        return string.Join("\n", new[] { "state: " + state }.Concat(lines)
            .Append("enemies: " + GameObject.FindGameObjectsWithTag(StringManager.Tag_Enemy).Length));
    }
}
