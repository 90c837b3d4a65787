using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Xunit;
using Zenject;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the game as the host does, from its commands, and keeps what it prints.</summary>
static class Play
{
    public static string Menu(params string[] commands) => Capture(() =>
    {
        Game.Start();
        Commands(commands);
    });

    public static string InGame(params string[] commands) => Capture(() =>
    {
        Game.Start();
        Commands("button start", "wait 0.1");
        Commands(commands);
    });

    public static string Run(params string[] commands) => Capture(() => Commands(commands));

    /// <summary>What the game prints while the action runs.</summary>
    public static string Capture(System.Action action)
    {
        var output = new StringWriter();
        System.Console.SetOut(output);
        action();
        return output.ToString();
    }

    static void Commands(params string[] commands)
    {
        foreach (var command in commands) Game.Run(command);
    }

    /// <summary>Picks up what is under one pixel and lets it go over another.</summary>
    public static string[] Drag(string from, string to) =>
        new[] { $"mouse {from}", "mouse down", $"mouse {to}", "wait 0.5", "mouse up", "wait 0.1" };

    /// <summary>A service of the loaded GameScene, from its SceneContext.</summary>
    public static T Service<T>() => UnityEngine.Object.FindObjectOfType<SceneContext>().Container.Resolve<T>();

    /// <summary>The number after a label in the last screen line printed, such as "temperature".</summary>
    public static float Value(string output, string label) =>
        float.Parse(Regex.Matches(output, label + @" (-?[\d.]+)").Last().Groups[1].Value, CultureInfo.InvariantCulture);

    public static object Field(object target, string name)
    {
        FieldInfo info = null;
        for (var type = target.GetType(); info == null; type = type.BaseType)
            info = type.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        return info.GetValue(target);
    }

    public static void SetField(object target, string name, object value)
    {
        FieldInfo info = null;
        for (var type = target.GetType(); info == null; type = type.BaseType)
            info = type.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        info.SetValue(target, value);
    }
}
