using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Zenject;
using Object = UnityEngine.Object;

/// <summary>
/// The start: does Unity's part for this game. Loads MenuScene, then runs the commands it reads
/// (see README.md) and prints the screen line after each wait.
/// </summary>
public static class Game
{
    public const float Step = 1f / 60f;

    public static void Main()
    {
        Start();
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null && Run(line)) { }
    }

    public static void Start()
    {
        Engine.Reset();
        Engine.RegisterScene("MenuScene", Scenes.BuildMenu);
        Engine.RegisterScene("GameScene", Scenes.BuildGame);
        Engine.LoadScene("MenuScene");
    }

    /// <summary>Runs one command line; false when the program should end.</summary>
    public static bool Run(string line)
    {
        var words = line.Split('#')[0].Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words)
        {
            case []:
                break;
            case ["quit"]:
                return false;
            case ["wait", var seconds]:
                for (int frames = (int)MathF.Round(Number(seconds) / Step); frames > 0 && !Engine.QuitRequested; frames--)
                    Engine.Frame(Step);
                Console.WriteLine(Screen());
                break;
            case ["mouse", var state] when state is "down" or "up":
                Mouse.current.leftButton.Change(state == "down");
                break;
            case ["mouse", var x, var y]:
                Mouse.current.position.Change(new Vector2(Number(x), Number(y)));
                break;
            case ["key", var key, var state] when Key(key) != null && state is "down" or "up":
                Key(key).Change(state == "down");
                break;
            case ["button", var name] when Button(name) is { } press:
                press();
                break;
            case ["slider", "volume", var value] when Scenes.Find("volume slider") is { } slider:
                slider.GetComponent<Slider>().value = Number(value);
                break;
            default:
                Console.WriteLine($"not understood here: {line}");
                break;
        }
        return !Engine.QuitRequested;
    }

    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    static ButtonControl Key(string name)
    {
        var keyboard = Keyboard.current;
        return name switch
        {
            "w" => keyboard.wKey,
            "a" => keyboard.aKey,
            "s" => keyboard.sKey,
            "d" => keyboard.dKey,
            "escape" => keyboard.escapeKey,
            _ => null,
        };
    }

    /// <summary>What the scene's UI button of that name calls, or null where the scene has none.</summary>
    static Action Button(string name)
    {
        var menu = Object.FindObjectOfType<Menu>();
        var levelMenu = Object.FindObjectOfType<UI_LevelMenu>();
        return name switch
        {
            "start" when menu != null => menu.StartGame,
            "quit" when menu != null => menu.QuitGame,
            "resume" when levelMenu != null => levelMenu.ResumeGame,
            "exit" when levelMenu != null => levelMenu.ExitToMenu,
            _ => null,
        };
    }

    /// <summary>The screen line: what the player would see now.</summary>
    public static string Screen()
    {
        var parts = new List<string> { Engine.SceneName };
        if (Engine.SceneName == "MenuScene")
        {
            parts.Add($"intro 1 {Alpha("intro 1")}");
            parts.Add($"intro 2 {Alpha("intro 2")}");
            parts.Add(Invariant($"volume {Scenes.Find("volume slider").GetComponent<Slider>().value:0.00}"));
        }
        else
        {
            parts.Add(Scenes.Find("timer").GetComponent<TMP_Text>().text);
            parts.Add(Invariant($"temperature {Scenes.Find("temperature slider").GetComponent<Slider>().value:0.0}"));
            parts.Add(Invariant($"coffee {Scenes.Find("coffee slider").GetComponent<Slider>().value:0.0}"));
            parts.Add($"stove {Scenes.Find("stove").GetComponent<SpriteRenderer>().sprite.name}");
            parts.Add($"player {Place(Scenes.Find("player"))}");
            var held = Object.FindObjectOfType<SceneContext>().Container.Resolve<DragAndDropService>().CurrentDraggable.CurrentValue;
            parts.Add(held == null ? "holding nothing" : $"holding {held.GameObject.name} at {Place(held.GameObject)}");
            var outlined = new[] { "log 1", "log 2", "coffee cup", "coffee cup 2", "coffee cup 3", "coffee cup 4", "coffee cup 5",
                    "window wood", "lamp" }
                .FirstOrDefault(name => Scenes.Find(name)?.GetComponent<Renderer>().material.name == "outline");
            parts.Add($"outlined {outlined ?? "nothing"}");
            var shown = new[] { "pause menu", "door panel", "temperature overlay", "coffee overlay", "completion overlay" }
                .Where(name => Scenes.Find(name).activeSelf)
                .Select(name => name != "door panel" ? name : Scenes.Find("scream image").activeSelf ? "door panel (scream)" : "door panel (simple)")
                .ToList();
            parts.Add($"shown: {(shown.Count == 0 ? "nothing" : string.Join(", ", shown))}");
        }
        return "[screen] " + string.Join(" | ", parts);
    }

    static string Alpha(string name)
    {
        var go = Scenes.Find(name);
        return go.activeSelf ? Invariant($"{go.GetComponent<CanvasGroup>().alpha:0.00}") : "hidden";
    }

    static string Place(GameObject go) => Invariant($"({go.transform.position.x:0.00}, {go.transform.position.y:0.00})");

    static string Invariant(FormattableString text) => text.ToString(CultureInfo.InvariantCulture);
}
