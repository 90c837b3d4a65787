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
    public static string Menu(params string[] commands) => Run(Game.Start, commands);

    public static string InGame(params string[] commands) => Run(() =>
    {
        Game.Start();
        Game.Run("button start");
        Game.Run("wait 0.1");
    }, commands);

    public static string Run(params string[] commands) => Run(null, commands);

    static string Run(System.Action before, string[] commands)
    {
        var output = new StringWriter();
        System.Console.SetOut(output);
        before?.Invoke();
        foreach (var command in commands) Game.Run(command);
        return output.ToString();
    }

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
